/*
 * Logs a count from 1 to 10 in 0.1 second steps from Start, then yields subRoutine, which adds
 * Time.deltaTime once per frame until the total reaches the given seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Security.Cryptography;

public class CoCo : MonoBehaviour 
{

	void Start()
	{
		StartCoroutine(myCoroutine());
	}

	IEnumerator myCoroutine()
	{
		int counter = 0;
		while(counter < 10)
		{
			counter++;
			Debug.Log("counter: "+counter);
			yield return new  WaitForSeconds(0.1f);
		}
		Debug.Log("wait for 5 seconds");
		yield return subRoutine(5.0f);
		Debug.Log ("done");
	}
	
	IEnumerator subRoutine(float seconds)
	{
		float timer = 0.0f;
		
		Debug.Log ("---start");
		while(timer< seconds)
		{
			timer+=Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		Debug.Log ("---stop");
	}

	void Update()
	{
	}
}
