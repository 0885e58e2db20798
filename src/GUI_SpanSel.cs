/*
 * Maps four toggles to the span strings day, week, month and all. When a toggle turns on with a
 * span different from ScoreSystem.span, it stores the new span and has the score view reload.
 * Start selects day.
 */
using UnityEngine;

public class GUI_SpanSel : MonoBehaviour {

	public UIToggle span_day;
	public UIToggle span_week;
	public UIToggle span_month;
	public UIToggle span_all;

	public GUI_ScoreView scoreView;

	// Use this for initialization
	void Start () {
		span_day.value = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void onValueChange()
	{
		UIToggle tog = UIToggle.current;

		// The callback also fires for the toggle that turns off; only the one turning on acts.
		if(tog.value)
		{
			if(ScoreSystem.INSTANCE != null)
			{
				string str = string.Empty;
				if(tog==span_day){
					str = "day";
				}else if(tog == span_week){
					str = "week";
				}else if(tog==span_month){
					str = "month";
				}else if(tog == span_all){
					str = "all";
				}
				
				Debug.Log(str);
				
				if(!string.IsNullOrEmpty(str) && str != ScoreSystem.INSTANCE.span)
				{
					ScoreSystem.INSTANCE.span = str;
					//request scores!
					
					Debug.Log("requesting ... ");
					
					scoreView.getScores();
				}
			}

		}

	}

}
