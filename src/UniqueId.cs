/*
 * Gives a per-install id that is created once and kept in PlayerPrefs. Later calls return the same
 * string until clearUniqueID removes it.
 */
using System;
using UnityEngine;

public class UniqueId
{
	private static string key = "userUniqueId";

	public static string GetUniqueID()
	{
		//get stored id
		//create stored if not
		string id = string.Empty;
		if(PlayerPrefs.HasKey(key))
		{
		  id = PlayerPrefs.GetString(key);
		  }else
		  {
		  	id = createId();
			PlayerPrefs.SetString(key,id);
			PlayerPrefs.Save();
		  }
		
		
		return id;
	}

	private static string createId()
	{
		//generate an unique string
		System.Random rnd = new System.Random();
		DateTime startDate = new DateTime(2014,01,01,08,00,00,DateTimeKind.Utc);
		double curDate = (DateTime.UtcNow - startDate).TotalSeconds;
		// Joins the first two letters of the system language name, the device type, seconds since
		// a fixed UTC start, Time.time*10000 rounded, and a random value in hex; a random value of
		// 500 gives 1F4.
		string id = Application.systemLanguage.ToString().Substring(0,2) + "-" + getDeviceType() + "-" + curDate +"-" +Math.Round(Time.time*10000) + "-" + string.Format("{0:X}",
		                               rnd.Next(500,100000000));
		Debug.Log("generated uID: "+id);
		return id;
	}

	public static string getDeviceType()
	{
		string retStr = "unknown";
		 
		retStr = "android";
		return retStr;
	}
	
	public  static void clearUniqueID()
	{
		if(PlayerPrefs.HasKey(key)) PlayerPrefs.DeleteKey(key);
	}
}
