/*
 * Title screen. Start makes the faded widget transparent and asks Game Center to authorize. After
 * initWaitTime, Update fades the widget in until a click or key press, then fades it out, stops
 * the music and loads scene index 2. Music volume follows the widget alpha every frame. _stop
 * halts all updates once the load begins.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public UIWidget fadedWidget;
	public float fadeSpeed = 0.035f;
	public float initWaitTime = 1f;

	private bool _touched;
	public AudioSource bgm;
	public AudioSource clickSound;

	public bool _stop;

	// Use this for initialization
	void Start () {
		fadedWidget.alpha = 0f;
		GameCenterManager gc = GameCenterManager.instance;
		gc.authorize();
	}

	// Update is called once per frame
	void Update () {
		if(_stop)
		{
			return;
		}

		if(initWaitTime > 0)
		{
			initWaitTime-=Time.deltaTime;
			return;
		}

		if(Input.GetMouseButtonUp(0) || Input.anyKeyDown)
		{
			if(!_touched)
			{
				clickSound.Play();
			}

			_touched = true;

		}
		
	

		if(_touched)
		{
			fadedWidget.alpha = Mathf.Lerp(fadedWidget.alpha , 0f , fadeSpeed*Time.deltaTime*60f);
			if(fadedWidget.alpha < 0.03f)
			{
				bgm.Stop();
				
				_stop = true;

				Application.LoadLevel(2);
			}
		}else{
			if(fadedWidget.alpha < 1)
			{
				fadedWidget.alpha = Mathf.Lerp(fadedWidget.alpha , 1f , fadeSpeed*Time.deltaTime*60f);
				// Snaps to full alpha, because the lerp only approaches 1.
				if(fadedWidget.alpha > 0.98f)
				{
					fadedWidget.alpha = 1;
				}
			}
		}


		//basic music handling :>

		bgm.volume = fadedWidget.alpha;
	}
}
