/*
 * onDoneSelecting plays the select sound once; after that, Update fades this widget out and loads
 * MainMenu when its alpha drops below 0.05.
 */
using UnityEngine;

public class LanguageMenu : MonoBehaviour {

	public AudioSource selectSound;

	private bool _selected;

	private UIWidget myWidget;

	// Use this for initialization
	void Start () {
		myWidget = transform.GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () {
		if(_selected)
		{
			// Scaling by deltaTime*60 gives about a 10% step toward zero per frame at 60 fps.
			myWidget.alpha = Mathf.Lerp(myWidget.alpha,0f,0.1f*Time.deltaTime*60f);
			if(myWidget.alpha < 0.05f)
			{
				Application.LoadLevel("MainMenu");
			}
		}
	}

	public void onDoneSelecting()
	{
		if(!_selected)
		{
			_selected = true;
			selectSound.Play();
		}
	}

}
