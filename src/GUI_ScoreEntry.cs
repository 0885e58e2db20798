/*
 * Fills one leaderboard row. setData writes the name, the position with a trailing dot and the
 * score, colours the player's own entry green and picks a flag. setFlag uses the lower-cased code
 * when the atlas lists the code as given, and "unknown" otherwise.
 */
using UnityEngine;

public class GUI_ScoreEntry : MonoBehaviour {

	public UISprite uiSprite;
	public UILabel lblName;
	public UILabel lblScore;
	public UISprite sprFlag;

	public UILabel lblPosition;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setFlag(string countryCode)
	{
		if(sprFlag.atlas.GetListOfSprites().Contains(countryCode))
		{
			sprFlag.spriteName = countryCode.ToLower();
		}
		else 
		{
			sprFlag.spriteName = "unknown";
		}
	}

	public void setData(ScoreEntry entry)
	{
		lblName.text = entry.name;
		lblPosition.text = entry.position.ToString()+".";
		if(entry.isYou)
		{
			lblName.color = Color.green;	
		}else{
			lblName.color = Color.white;
		}
		

		lblScore.text = entry.score.ToString();
		
		// Entries with a null or empty country get the "unknown" flag.
		if(!string.IsNullOrEmpty(entry.country))
		{
			setFlag(entry.country);

		}else{
			sprFlag.spriteName = "unknown";
		}

	}

}
