/*
 * Writes the inspector string into a UI Text from an inspector button, shaping it with
 * ArabicFixer.Fix first when forceArabic is set.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class ArabicTextForcer : MonoBehaviour 
{
	[Button("Force","setText")]
	public string text;
	public Text _uiText;
	/// <summary>
	/// Finds the Text on this object when none is assigned, so setText works even before Start has
	/// run.
	/// </summary>
	private Text uiText
	{
		get
		{
			if(_uiText == null)
			{
				_uiText = transform.GetComponent<Text>();
			}
			return _uiText;
		}
		set
		{
			_uiText = value;
		}
	}

	public bool forceArabic = true;
	// Use this for initialization
	void Start () {
		if(uiText == null)
		{
			uiText = transform.GetComponent<Text>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setText()
	{
		if(forceArabic)
		{
			uiText.text = ArabicSupport.ArabicFixer.Fix(text);
		}
		else uiText.text = text;

	}
}
