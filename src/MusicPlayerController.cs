/*
 * Shows the current song name and an on indicator by listening to SongManager's static events.
 * Awake hides the indicator and subscribes, and OnEnable syncs to the playing state straight away.
 * OnDestroy unsubscribes so the static events stop calling this destroyed object.
 */
using UnityEngine;

public class MusicPlayerController : MonoBehaviour
{
    public UIWidget onIndicator;
    public UILabel screen;
    private string _label;

    // Use this for initialization
    void Awake ()
    {
        onIndicator.gameObject.SetActive(false);
        SongManager.onSongFinished += onFinished;
        SongManager.onSongChanged += onChanged;
        SongManager.onSoundStopped += onStopped;
    }
    
    // Update is called once per frame
    void Update () 
    {
    
    }

    private void onChanged(SongManager sender)
    {
        onIndicator.gameObject.SetActive(true);
        _label = sender.songLocalizedName;
        updateScreen();
    }

    private void onStopped(SongManager sender)
    {
        onIndicator.gameObject.SetActive(false);
        // The stopped state shows the fixed text "Off" instead of a localized song name.
        _label = "Off";
        updateScreen();
    }
    private void onFinished(SongManager sender)
    {

    }

    void OnEnable()
    {
        onIndicator.gameObject.SetActive(SongManager._instance.SongIsPlaying);
        _label = SongManager._instance.songLocalizedName;
        updateScreen();
    }

    private void updateScreen()
    {
        screen.text = _label;
    }

    void OnDestroy()
    {
        SongManager.onSongFinished -= onFinished;
        SongManager.onSongChanged -= onChanged;
        SongManager.onSoundStopped -= onStopped;
    }
}
