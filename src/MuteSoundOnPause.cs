/*
 * Silences this AudioSource while Time.timeScale is below 0.1, as during pause, and restores the
 * volume read in Start otherwise.
 */
using UnityEngine;

public class MuteSoundOnPause : MonoBehaviour {

	private AudioSource audio;

	private float initialVolume;

	// Use this for initialization
	void Start () {
		audio = transform.GetComponent<AudioSource>();
		initialVolume = audio.volume;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale < 0.1f)
		{
			audio.volume = 0f;
		}else{
			audio.volume = initialVolume;
		}
	}
}
