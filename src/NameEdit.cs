/*
 * Handles player name editing. playerName keeps the name in PlayerPrefs and stores "Player" the
 * first time it is read with no saved key. Start fills the label and input from it. Return while
 * the input is selected submits, and OnSubmit saves the name and submits the current score to
 * ScoreSystem. OnChange saves on every edit.
 */
using UnityEngine;

public class NameEdit : MonoBehaviour {

	public ScoreHandler scoreHandler;
	public UILabel nameLabel;

	public static string playerName{
		get{
			if(PlayerPrefs.HasKey(pKey))
			{
				return PlayerPrefs.GetString(pKey);
			}else{
				PlayerPrefs.SetString(pKey,defaultName);
				return defaultName;
			}
		}
		set{
			PlayerPrefs.SetString(pKey,value);
		}
	}

	private const string pKey = "player_name";
	private const string defaultName = "Player";

	private UIInput _inp;

	// Use this for initialization
	void Start () {
		nameLabel.text = playerName;
		_inp = transform.GetComponent<UIInput>();
		_inp.value = nameLabel.text;
	}
	
	// Update is called once per frame
	void Update () {
		if(_inp.isSelected && Input.GetKeyDown(KeyCode.Return))
		{
			Debug.Log("should");
			_inp.Submit();
			_inp.isSelected=false;
		}
	}

	public void OnSubmit()
	{
		playerName = nameLabel.text;
		_inp.value = nameLabel.text;
		ScoreSystem.INSTANCE.submitScore(playerName, scoreHandler.score);
	}

	public void OnChange()
	{
		playerName = nameLabel.text;
	}

	public void StartEditting()
	{
		UIInput input = GetComponent<UIInput>();
		if(input != null)
		{
			input.SendMessage("OnSelect",true);
		}
	}


}
