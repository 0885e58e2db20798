/*
 * Coroutine experiments. startEnums starts longTest by name, which re-enables targetWidet every
 * 0.2 seconds for 500 passes, about 100 seconds. test1 logs and waits one second, and test2 sets
 * running and ends at once.
 */
using UnityEngine;
using System.Collections;

public class CourotinrPlayGround : MonoBehaviour {

	private bool running;
	public UIWidget targetWidet;

	public Color col = Color.white;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void startEnums()
	{
		StartCoroutine("longTest");
	}

	IEnumerator test2()
	{
		running = true;
		while(true)
		{
			yield break;
		}

	}

	public IEnumerator test1(string name)
	{
		Debug.Log(name+"::T1");
		yield return new WaitForSeconds(1);
	}

	public IEnumerator longTest(string caller)
	{
		for(int i=0; i<500;i++)
		{
			targetWidet.enabled = true;
			
			yield return new WaitForSeconds(0.2f);
		}
		yield return 0;
	}
}
