using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class AnalaticsController : MonoBehaviour 
{
	private static AnalaticsController _instance = null;
	public string projectId = "YOUR_ANALYTICS_PROJECT_ID";
	void Awake ()
	{
		//do this on game startup if needed
		if (_instance != null) 
		{
			Destroy (gameObject);//dont  repeat
			return;
		}
		DontDestroyOnLoad (gameObject);
		_instance =this;
	}
	// Use this for initialization
	void Start () {
		UnityAnalytics.StartSDK (projectId);
	}

	void Update () {
	}
}
