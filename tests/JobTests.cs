/*
 * Runs each job of the example program end to end. Every test resets EngineHost, points
 * PlayerPrefs at a fresh temporary file, loads one level and drives it with text commands through
 * Program.Run. It then checks saved preferences, the loaded level, object state and the log.
 * Statics that outlive a reset are set before Start, or saved and restored around the commands
 * that need them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, driving the scenes as the example program builds and runs them.
public class JobTests
{
    readonly List<string> logs = new List<string>();

    /// <summary>
    /// Filled by the handler added here. xUnit makes a new instance for every test, so each test's
    /// list starts empty.
    /// </summary>
    public JobTests() { Application.logMessageReceived += (m, s, t) => logs.Add(m); }

    /// <summary>
    /// Scenes are registered before a level is loaded by name. The single Frame lets the loaded
    /// scene run once before the test's first command.
    /// </summary>
    public static void Start(string level)
    {
        EngineHost.Reset();
        EnviromentController.paused = false; // statics outlive a scene, as in the engine
        // GetTempFileName creates an empty file, and Reload drops the dictionary cached by the
        // previous test. Preferences saved in one test therefore never show up in another.
        PlayerPrefs.path = System.IO.Path.GetTempFileName();
        PlayerPrefs.Reload();
        Scenes.Register();
        Application.LoadLevel(level);
        EngineHost.Frame();
    }
    static void Run(string command) { Program.Run(command); }
    /// <summary>
    /// First throws when no object has the name, so a missing object fails the test at once instead
    /// of yielding null.
    /// </summary>
    static GameObject Find(string name) { return EngineHost.Objects().First(g => g.name == name); }
    static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

    [Fact]
    public void Language_menu_saves_the_choice_and_loads_the_main_menu()
    {
        Start("LanguageMenu");
        Run("click Arabic");
        Run("wait 2");
        Assert.Equal("AR", PlayerPrefs.GetString("language"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void Main_menu_loads_the_car_selection_on_a_key()
    {
        Start("MainMenu");
        Run("wait 4");
        Assert.True(Find("MenuMusic").GetComponent<AudioSource>().volume > 0.9f);
        Run("key Space");
        Run("wait 3");
        Assert.Equal("CarSelection", Application.loadedLevelName);
    }

    [Fact]
    public void Car_selection_saves_the_choices_and_starts_the_game()
    {
        // selected is static and survives Reset, so it is set before the scene loads. From 0, a
        // single LeftArrow is expected to land on 2.
        SelScreenCont.selected = 0;
        Start("CarSelection");
        Run("key LeftArrow");
        Assert.Equal(2, SelScreenCont.selected);
        Run("hold UpArrow");
        Run("frames 1");
        // Holding UpArrow for one frame must show up in SuperInput's device state.
        Assert.True(SuperInput.device.Direction.Up.IsPressed);
        Run("release UpArrow");
        Assert.Equal(2, SelScreenCont.selected); // up is no sideways input
        Run("click Stickers");
        Run("click no-sticker");
        Assert.Equal("", PlayerPrefs.GetString("back-sticker"));
        PlateController[] plates = EngineHost.Objects().Select(g => g.GetComponent<PlateController>()).Where(p => p != null).ToArray();
        foreach (PlateController p in plates) p.enabled = false; // no plate renderer listens
        int closed = 0;
        // Replaces the panel's onDeactivated delegate with a counter, so the assertion below sees
        // how often the panel closed.
        Find("PlatePanel").GetComponent<ActivateObject>().onDeactivated = new EventDelegate(() => closed++);
        Run("click Plates");
        Run("click PlateItem(Clone) 3");
        Assert.Equal("plate_vip", PlayerPrefs.GetString("selected_plate"));
        Assert.Equal(1, closed); // the item closes the panel
        foreach (PlateController p in plates) p.enabled = true;
        Run("click Plates");
        Run("click PlateItem(Clone) 2");
        Assert.Equal("plate_jeddah", PlayerPrefs.GetString("selected_plate"));
        Run("click BackTextInput");
        Run("type Hello");
        Assert.Equal("Hello", PlayerPrefs.GetString("back-text"));
        Run("frames 2");
        // Two frames on, the game scene must be loaded and the selections logged with the car
        // index chosen above.
        Assert.Contains(logs, l => l.StartsWith("Analytics: Selections") && l.Contains("CarSelecter=2"));
        Assert.Equal("GameScene", Application.loadedLevelName);
        CarController car = EnviromentController.instance.playerCar;
        Assert.Equal("Hello", car.GetComponent<BackDecals>().textDecals.text);
        // The car built in GameScene must carry the last choices: the typed back text and the
        // second plate picked, not the first.
        Assert.Equal("plate_jeddah", car.GetComponentInChildren<PlateController>().GetComponent<MeshRenderer>().sharedMaterial.mainTexture.name);
    }

    [Fact]
    public void Driving_jam_flips_lean_the_car_snap_it_back_and_it_drives_on()
    {
        Start("LanguageMenu");
        float minRoll = 0f, maxRoll = 0f;
        HashSet<string> hud = new HashSet<string>();
        // Called through EngineHost.earlyUpdate while the drive script plays. It widens the roll
        // range and checks per-frame limits. DeltaAngle turns localEulerAngles.z, which lies in
        // 0..360, into a signed angle, so 340 gives -20.
        Action sample = () =>
        {
            CarController car = EnviromentController.instance != null ? EnviromentController.instance.playerCar : null;
            if (car == null) return;
            float roll = Mathf.DeltaAngle(0f, car.transform.localEulerAngles.z);
            minRoll = Math.Min(minRoll, roll); maxRoll = Math.Max(maxRoll, roll);
            Assert.InRange(car.transform.position.y, -0.5f, 2.5f);
            Assert.True(car.speed <= car.totalMaxSpeed);
            // On any frame where an NPC car exists, the score must already be past 300.
            Assert.True(EnviromentController.scoreHandler.score > 300 || !EngineHost.Objects().Any(g => g.GetComponent<NPCCar>() != null));
            foreach (HUDText.Entry e in Find("HUDText").GetComponent<HUDText>().entries) hud.Add(e.text);
        };
        EngineHost.earlyUpdate += sample;
        // drive.txt is read from the test output folder, one command per line. The handler is
        // removed in finally so a failing line does not leave it on the static event for later
        // tests.
        try { foreach (string line in System.IO.File.ReadLines(System.IO.Path.Combine(AppContext.BaseDirectory, "drive.txt"))) Run(line); }
        finally { EngineHost.earlyUpdate -= sample; }
        CarController player = EnviromentController.instance.playerCar;
        // The script must lean the car at least 20 degrees each way and log snap 16 times. It must
        // still end near upright, beyond z 1500 and not losing.
        Assert.True(maxRoll >= 20f && minRoll <= -20f);
        Assert.Equal(16, logs.Count(l => l == "snap"));
        Assert.InRange(Mathf.DeltaAngle(0f, player.transform.localEulerAngles.z), -10f, 10f);
        Assert.True(player.transform.position.z > 1500f && !player.losing);
        Assert.Contains("+100", hud);
        Assert.Contains("+5000", hud);
        Assert.Contains(logs, l => l == "new npc");
        Run("key C");
        Assert.True(Find("TopCam").activeSelf);
    }

    [Fact]
    public void Pause_stops_time_disables_buttons_and_saves_the_control_type()
    {
        Start("GameScene");
        Run("click PauseButton");
        Run("frames 2");
        // Two frames after the click, time scale must be near zero and the pause button disabled.
        Assert.True(Time.timeScale < 0.001f);
        Assert.False(Find("PauseButton").GetComponent<UIButton>().isEnabled);
        Run("click TouchToggle");
        Assert.Equal(1, PlayerPrefs.GetInt("useTouchInput"));
        Assert.Equal(Localization.Get("control_touch"), Text("ControlDescription"));
        Run("click Resume");
        Assert.Equal(1f, Time.timeScale);
        // pauseFactor is static, so it is restored in finally. With 0 the pause stops time fully,
        // and the pause animator must still run at speed 1.
        float pauseFactor = EnviromentController.pauseFactor;
        EnviromentController.pauseFactor = 0f; // a pause that stops time entirely
        try
        {
            Run("click PauseButton");
            Run("wait 2");
            Assert.Equal(1f, Find("PauseAnimation").GetComponent<Animator>().speed);
            Run("click Resume");
        }
        finally { EnviromentController.pauseFactor = pauseFactor; }
        Run("click PauseButton");
        Run("click ChangeCar");
        Run("frames 1");
        Assert.Equal("CarSelection", Application.loadedLevelName);
    }

    [Fact]
    public void Losing_opens_the_end_panel_and_restart_resets_the_run()
    {
        Start("GameScene");
        // 45 seconds of play are expected to end the run, which opens EndPanel showing the final
        // score.
        Run("wait 45");
        GameObject end = Find("EndPanel");
        Assert.True(end.activeSelf);
        int score = EnviromentController.scoreHandler.score;
        Assert.Equal(score.ToString(), Text("EndScore"));
        Assert.Contains(logs, l => l.StartsWith("Ad stand-in"));
        Run("click Restart");
        Assert.False(end.activeSelf);
        Assert.Equal(0, EnviromentController.scoreHandler.score);
        Assert.False(EnviromentController.instance.playerCar.losing);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Leaderboard_lists_the_server_scores_renames_the_run_and_shows_a_network_error()
    {
        // A local score server on a free port. Its URL and secret 7 go into Scenes statics before
        // the scene loads.
        int port = ScoreRules.FreePort();
        ScoreServer server = new ScoreServer(port, 7, "sa");
        server.Start();
        Scenes.scoreUrl = "http://127.0.0.1:" + port + "/score/score.php";
        Scenes.secret = 7;
        Start("GameScene");
        Run("wait 45");
        int run = EnviromentController.scoreHandler.score;
        Assert.True(run > 0);
        int deactivated = 0;
        Find("EndPanel").GetComponent<ActivateObject>().onDeactivated = new EventDelegate(() => deactivated++);
        Find("HighscorePanel").GetComponent<GUI_ScoreView>().scoreSystem = null; // left unassigned: found in Start, after OnEnable
        ScoreSystem.INSTANCE.span = "day"; // as an earlier visit leaves it, so selecting day loads nothing
        float pauseFactor = EnviromentController.pauseFactor;
        EnviromentController.pauseFactor = 0f; // the leaderboard's pause stops time entirely
        Run("click ShowScores");
        Run("wait 1");
        Assert.Equal(1, deactivated);
        // The score request runs on WWW's background task, so the test waits on a condition rather
        // than a frame count.
        ScoreRules.Until(() => EngineHost.Objects().Any(g => g.name == "ScoreItem(Clone)"));
        // Typing before EditName is clicked must leave the saved name as Player.
        Run("type Sami");
        Assert.Equal("Player", PlayerPrefs.GetString("player_name"));
        Run("click EditName");
        Run("type Sami");
        Assert.Equal("Sami", PlayerPrefs.GetString("player_name"));
        Run("click SpanAll");
        ScoreRules.Until(() => EngineHost.Objects().Any(g => g.name == "ScoreItem(Clone)" && g.GetComponent<GUI_ScoreEntry>().lblName.text == "Sami"));
        // With time stopped, the loading spinner's rotation must still be a number.
        Assert.False(float.IsNaN(Find("LoadingIn").transform.localRotation.z));
        EnviromentController.pauseFactor = pauseFactor;
        GUI_ScoreEntry row = Find("ScoreItem(Clone)").GetComponent<GUI_ScoreEntry>();
        // The top all-time row shows rank, the new name, this run's score and the server's flag.
        Assert.Equal(new[] { "1.", "Sami", run.ToString(), "sa" }, new[] { row.lblPosition.text, row.lblName.text, row.lblScore.text, row.sprFlag.spriteName });
        Assert.Equal(Color.green, row.lblName.color);
        // With the server stopped, the day request must fail and show NetworkError.
        server.Stop();
        Run("click SpanDay");
        ScoreRules.Until(() => Find("NetworkError").activeSelf);
        Scenes.scoreUrl = "http://127.0.0.1:8080/score/score.php";
        Scenes.secret = 0;
    }

    [Fact]
    public void Music_toggle_saves_the_setting_and_the_player_shows_the_song()
    {
        Start("GameScene");
        Run("frames 2");
        // Two frames in, the song label shows the first song's localized name. The music toggle
        // saves 0 under PlayMusic and shows Off.
        Assert.Equal(Localization.Get("song_1"), Text("SongName"));
        Run("click MusicToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayMusic"));
        Assert.Equal("Off", Text("SongName"));
    }

    [Fact]
    public void Arabic_labels_are_shaped_right_to_left()
    {
        Start("LanguageMenu");
        // m_Text is read by reflection to get the string the label holds after shaping. The
        // expected value is compared character for character.
        string shown = (string)typeof(UnityEngine.UI.Text).GetField("m_Text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Find("TitleForced").GetComponent<UnityEngine.UI.Text>());
        Assert.Equal("\uFE94\uFEF4\uFE91\uFEAE\uFECC\uFEDF\uFE8D", shown);
    }

    [Fact]
    public void Playground_behaviours_run()
    {
        // Seven seconds of Playground must log counter lines up to 10, end with done and log the
        // stored userUniqueId. A click on ClickBlock must then be reported.
        Start("Playground");
        Run("wait 7");
        Assert.Contains("counter: 10", logs);
        Assert.Equal("done", logs.Last(l => l == "done" || l.StartsWith("counter")));
        Assert.Contains(PlayerPrefs.GetString("userUniqueId"), logs);
        Run("click ClickBlock");
        Assert.Contains("Clicked: ClickBlock", logs);
    }
}
