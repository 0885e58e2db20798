/*
 * Cycles through the cameras array on the C or Menu key: it deactivates the current camera's
 * object, activates the next one and wraps back to index 0. It assumes index 0 is the active
 * camera at start, and does nothing when there are fewer than two cameras.
 */
using UnityEngine;

public class CameraManagerX : MonoBehaviour 
{
	public Camera[] cameras;

	private int current;

	private void Start () 
	{
	}
	
	private void Update () 
	{
		if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Menu))
		{
			switchCam();
		}

	}

	public void switchCam()
	{
		int camLen = cameras.Length;
		
		if (camLen > 1)
		{
			cameras[current].gameObject.SetActive(false);

			current ++;
			if (current >= camLen)
				current = 0;

			cameras[current].gameObject.SetActive(true);
		}
	}

	public int currentCamera 
	{
		get
		{
			return current;
		}
	}



}
