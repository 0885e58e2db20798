/*
 * Logs the object's name whenever the UI event system sends it an OnClick message. The name is
 * cached in Awake.
 */
using UnityEngine;

public class TestClickBlock : MonoBehaviour 
{
	private string _id;
	public bool block = false;

	// Awake
	//
	private void Awake()
	{
		_id = gameObject.name;
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClick()
	{
		Debug.Log("Clicked: " + _id);
	}

}
