/*
 * Keeps one instance across scene loads: the first Awake marks its GameObject persistent and runs
 * init, and any later copy destroys its own GameObject. init only checks that locFile is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocManager : MonoBehaviour {

	public TextAsset locFile;

	private Dictionary<string,string>[] _languages;

	public int defaultLanguage;

	//singleton
	private static LocManager _instance=null;
	

	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			init();
		}else{
			Destroy(gameObject);
		}
	}

	void init()
	{
		if(locFile != null)
		{
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
