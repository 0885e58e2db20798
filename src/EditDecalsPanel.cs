/*
 * Fills the input from BackDecals.selectedText on start and copies the edited label text back when
 * onUpdateText fires; onUpdateIcon does nothing.
 */
using UnityEngine;

public class EditDecalsPanel : MonoBehaviour {

	public UIInput textEdit;

	// Use this for initialization
	void Start () {
	
		textEdit.label.text = BackDecals.selectedText;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onUpdateText()
	{
		BackDecals.selectedText = textEdit.label.text;
	}

	public void onUpdateIcon()
	{
	}

}
