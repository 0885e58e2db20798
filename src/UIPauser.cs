using UnityEngine;

[RequireComponent(typeof(ActivateObject))]
[RequireComponent(typeof(TweenAlpha))]

public class UIPauser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	protected void OnEnable()
	{
		//paused
		EnviromentController.paused = true;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
