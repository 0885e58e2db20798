/*
 * Tests BgmList against a freshly reset engine and a new temporary PlayerPrefs file for each test.
 * newBgm builds a list with one song. Parallel test runs are disabled because the constructor
 * resets static engine and PlayerPrefs state that all tests share.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test.
    /// </summary>
    public RulesTests()
    {
        EngineHost.Reset();
        PlayerPrefs.path = System.IO.Path.GetTempFileName();
        PlayerPrefs.Reload();
    }

    static BgmList newBgm()
    {
        // The AudioSource is created with the object because the tests read its isPlaying and
        // clip.
        GameObject go = new GameObject("bgm", typeof(AudioSource));
        BgmList bgm = go.AddComponent<BgmList>();
        bgm.songs = new[] { new BgmData { name = "song_1", audio = new AudioClip() } };
        return bgm;
    }

    [Fact]
    public void BgmList_stop_saves_music_off_and_a_new_list_reads_it()
    {
        BgmList bgm = newBgm();
        Assert.True(bgm.savedState);
        bgm.current = 0;
        bgm.play();
        Assert.True(bgm.GetComponent<AudioSource>().isPlaying);
        bgm.stop();
        Assert.Equal(0, PlayerPrefs.GetInt("PlayMusic"));
        // stop saved PlayMusic as 0, so a list built afterwards starts with savedState false.
        Assert.False(newBgm().savedState);
    }

    [Fact]
    public void BgmList_plays_nothing_without_a_song_and_keeps_the_clip_on_a_bad_index()
    {
        BgmList bgm = newBgm();
        bgm.play();
        Assert.False(bgm.GetComponent<AudioSource>().isPlaying);
        bgm.setSongId(0);
        // Index 5 is past the one-song array, so the clip from index 0 stays.
        bgm.setSongId(5);
        Assert.Same(bgm.songs[0].audio, bgm.GetComponent<AudioSource>().clip);
    }
}
