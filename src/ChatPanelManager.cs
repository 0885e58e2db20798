/*
 * Shows chat lines in turn on an NGUI label and/or a UI Text. The lines and the position are
 * static and shared by every instance, so setChatText must run before updateText.
 */
using UnityEngine;

public class ChatPanelManager : MonoBehaviour 
{
	private static int _counter;

	private static int _textLen;

	public UILabel targetLabel;
	public UnityEngine.UI.Text uText;

	private static string[] _texts = null;

	// Start
	//
	private void Start () 
	{
	}

	// Update is called once per frame
	//
	private void Update () 
	{
	}

	public void updateText()
	{
		if (targetLabel != null)
		{
			targetLabel.text = _texts[_counter];
		}

		if (uText != null)
		{
			uText.text = _texts[_counter];
		}
		
		// After a line is shown, the counter moves on and wraps to 0.
		_counter++;
		if (_counter >= _textLen)
		{
			_counter = 0;
		}
	}

	public static void resetCounter()
	{
		_counter = 0;
	}

	public static void setChatText(string chatTextRaw)
	{
		// Splitting on carriage returns and then stripping newlines turns "a\r\nb" into "a" and
		// "b".
		_texts = chatTextRaw.Split(new char[] {'\r'});

		int len = _texts.Length;
		for (int i = 0; i < len; i++)
		{
			_texts[i] = _texts[i].Replace("\n", string.Empty);
		}

		_textLen = _texts.Length;

	}
}
