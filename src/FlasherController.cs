/*
 * Makes a set of objects blink: every speed seconds Update flips flashersOn, whose setter turns
 * each object in flashers on or off. Start begins with them off.
 */
using UnityEngine;


public class FlasherController : MonoBehaviour {

	public GameObject[] flashers;

	private float _timer;

	public float speed=0.5f;

	private bool _isOn;

	// Use this for initialization
	void Start () {
		_timer = speed;
		flashersOn = false;
	}
	
	// Update is called once per frame
	void Update () {
		_timer-=Time.deltaTime;
		if(_timer <= 0f)
		{
			_timer = speed;
			flashersOn = !flashersOn;
		}
	}

	public bool flashersOn{
		get{
			return _isOn;
		}
		set{
			_isOn = value;
			foreach(GameObject go in flashers)
			{
				go.SetActive(_isOn);
			}
		}
	}

}
