/*
 * Each frame sets the attached AudioSource to pauseVolume while EnviromentController.paused is
 * true, and to normalVolume otherwise.
 */
using UnityEngine;

public class BGMPauseVolume : MonoBehaviour 
{
	private AudioSource audio;
	public float normalVolume = 1f;
	public float pauseVolume = 0.5f;

	private void Start () 
	{
		audio = transform.GetComponent<AudioSource>();
	}
	
	private void Update () 
	{
		if (EnviromentController.paused)
			audio.volume = pauseVolume;
		else
			audio.volume = normalVolume;
	}
}
