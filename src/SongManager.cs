/*
 * The music player's view of the background music: static events for a song that starts, stops
 * or finishes, the playing instance, and whether a song plays with its localized name. BgmList
 * is the music, so it derives from this and raises the events from play and stop.
 */
using UnityEngine;

public abstract class SongManager : MonoBehaviour
{
	public delegate void SongEvent(SongManager sender);
	public static event SongEvent onSongFinished;
	public static event SongEvent onSongChanged;
	public static event SongEvent onSoundStopped;

	public static SongManager _instance;

	public abstract bool SongIsPlaying { get; }
	public abstract string songLocalizedName { get; }

	protected void songChanged()
	{
		if (onSongChanged != null) onSongChanged(this);
	}

	protected void soundStopped()
	{
		if (onSoundStopped != null) onSoundStopped(this);
	}
}
