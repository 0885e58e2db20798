/*
 * Shows the player's chosen back-of-car text and sticker on an NGUI label and sprites. Both are
 * stored in PlayerPrefs under "back-text" and "back-sticker". Start applies them once; with
 * constantUpdate set, Update reapplies them every frame, so a change made elsewhere shows up at
 * once.
 */
using UnityEngine;

public class BackDecals : MonoBehaviour 
{
	public UILabel textDecals;
	public UISprite sticker;
	public UISprite[] extraStickers;

	public bool constantUpdate = false;

	private void Start () 
	{
		updateStuff();
	}
	
	private void Update () 
	{
		if (constantUpdate)
			updateStuff();
	}

	private void updateStuff()
	{
		if (selectedSticker != sticker.spriteName)
			sticker.spriteName = selectedSticker;

		if (extraStickers.Length > 0)
		{
			// Every extra sprite gets the same sticker name as the main one.
			foreach (var item in extraStickers)
			{
				item.spriteName = selectedSticker;
			}
		}
		
		if (textDecals.text != selectedText)
			textDecals.text = selectedText;
	}

	/****************************
	 * text
	 */
	public static string selectedText 
	{ 
		get 
		{
			// A missing key is filled with a fixed default and saved, so later reads find it
			// stored.
			if (PlayerPrefs.HasKey("back-text"))
				return PlayerPrefs.GetString("back-text");
			else
			{
				string l_text = "ملك الترفيع";
				PlayerPrefs.SetString("back-text", l_text);
				return l_text;
			}
		} 
		set 
		{ 
			PlayerPrefs.SetString("back-text", value);
		} 
	} 

	/****************************
	 * sticker
	 */
	public static string selectedSticker 
	{ 
		get 
		{ 
			if (PlayerPrefs.HasKey("back-sticker"))
				return PlayerPrefs.GetString("back-sticker");
			else
			{
				string l_sticker = "tarfee3";
				PlayerPrefs.SetString("back-sticker", l_sticker);
				return l_sticker;
			}

		} 
		set 
		{ 
			PlayerPrefs.SetString("back-sticker", value);
		} 
	} 
}
