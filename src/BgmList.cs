/*
 * Plays one clip from songs on the attached AudioSource. Whether music is on is kept in
 * PlayerPrefs under "PlayMusic", and is on when the key is absent. play and stop both write that
 * flag, and Start begins playback only when autoPlay is set and the flag is on.
 */
using UnityEngine;

[System.Serializable]
public class BgmData
{
	public string name;
	public AudioClip audio;
}

public class BgmList : SongManager 
{
	public BgmData[] songs;
	private static int __current = 0;
	public int current = -1;

	private AudioSource _src;

	private bool _isPlaying;

	public bool autoPlay = true;


	// Awake
	//
	private void Awake()
	{
		_src = transform.GetComponent<AudioSource>();
		_instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		if (autoPlay && savedState)
		{
			play();
		}
	}

	void Update()
	{
	}

	public void play()
	{
		savedState = true;

		// current starts at -1, so nothing plays until an index is set. _isPlaying keeps repeated
		// calls from restarting the track.
		if (current >= 0 && !_isPlaying)
		{
			setSongId(current);
			_src.Play();
			_isPlaying = true;
			songChanged();
		}
	}

	public void stop()
	{
		savedState = false;

		_src.Stop();
		_isPlaying = false;
		soundStopped();
	}

	public override bool SongIsPlaying { get { return _isPlaying; } }

	public override string songLocalizedName
	{
		get { return _isPlaying && current < songs.Length ? Localization.Get(songs[current].name) : "Off"; }
	}

	public void setSongId(int id)
	{
		current = id;

		// An out-of-range index is still stored, but the clip is left unchanged.
		if (current >= 0 && current < songs.Length)
			_src.clip = songs[id].audio;
	}

	public bool savedState
	{
		get
		{
			if (PlayerPrefs.HasKey("PlayMusic"))
			{
				return PlayerPrefs.GetInt("PlayMusic") == 1;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt("PlayMusic", value ? 1 : 0);
		}
	}
}
