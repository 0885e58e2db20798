/*
 * Tests score requests and submissions against local HTTP servers, plus MemVar tamper checks,
 * UniqueId storage and default settings. FreePort, Until and newScoreSystem are shared helpers.
 * Until pumps engine frames while background network work finishes. newScoreSystem loads the
 * Playground scene and returns a ScoreSystem aimed at a given URL with a short timeout.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The rules under the jobs: ScoreSystem, MemVar, UniqueId and the small settings.
public class ScoreRules
{
    /// <summary>
    /// Binding to port 0 makes the OS pick a free port, which is read back and then released for a
    /// server to reuse.
    /// </summary>
    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Runs frames, giving the network real time, until the condition holds.</summary>
    public static void Until(Func<bool> condition)
    {
        // This makes at most 600 attempts with a 10 ms sleep each, so the wait is about six
        // seconds plus frame time. The final assert fails the test if the condition never held.
        for (int i = 0; i < 600 && !condition(); i++) { EngineHost.Frame(); Thread.Sleep(10); }
        Assert.True(condition());
    }

    static ScoreSystem newScoreSystem(string url)
    {
        JobTests.Start("Playground");
        ScoreSystem ss = new GameObject("ScoreSystem").AddComponent<ScoreSystem>();
        ss.score_php = url;
        // The half-second timeout lets the silent-server case end quickly.
        ss.serverTimeout = 0.5f;
        EngineHost.Frame();
        return ss;
    }

    [Fact]
    public void Score_requests_fail_on_a_malformed_answer_or_a_silent_server()
    {
        int port = FreePort();
        HttpListener bad = new HttpListener();
        bad.Prefixes.Add("http://127.0.0.1:" + port + "/");
        bad.Start();
        // The listener answers exactly one request, and its body has the non-numeric field "12x".
        // That is why an error and an empty score list are expected.
        bad.BeginGetContext(r =>
        {
            HttpListenerContext c = bad.EndGetContext(r);
            byte[] body = System.Text.Encoding.UTF8.GetBytes("Sami,12x,sa,1;");
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }, null);
        ScoreSystem ss = newScoreSystem("http://127.0.0.1:" + port + "/");
        ss.requestScores();
        Until(() => !ss.isWorking);
        Assert.True(ss.error);
        Assert.Empty(ss.scores);
        bad.Stop();

        // This listener accepts connections but never replies, so only the timeout can end the
        // request.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        ss.score_php = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
        ss.requestScores();
        Until(() => !ss.isWorking);
        Assert.True(ss.error);
        silent.Stop();
    }

    [Fact]
    public void Score_server_refuses_a_wrong_hash_and_local_max_only_rises()
    {
        int port = FreePort();
        ScoreServer server = new ScoreServer(port, 3, "sa");
        server.Start();
        ScoreSystem ss = newScoreSystem("http://127.0.0.1:" + port + "/score/score.php");
        // The secret 4 differs from the 3 the server was built with, so the server rejects this
        // submission. The later submission with secret 3 is accepted.
        ss.server_secret = 4;
        ss.submitScore("Cheat", 500);
        Until(() => !ss.isSubmitting);
        ss.server_secret = 3;
        ss.submitScore("Sami", 300);
        Until(() => !ss.isSubmitting);
        ss.requestScores();
        Until(() => !ss.isWorking);
        Assert.False(ss.error);
        Assert.Equal("Sami", Assert.Single(ss.scores).name);
        // The refused 500 still counts as the local maximum.
        Assert.Equal(500, ss.localMaxScore);
        ss.localMaxScore = 100;
        // Setting 100 does not lower the maximum that a new ScoreSystem reads.
        Assert.Equal(500, new GameObject().AddComponent<ScoreSystem>().localMaxScore);
        server.Stop();
    }

    /// <summary>
    /// Writes a private instance field by reflection so the test can corrupt MemVar internals.
    /// </summary>
    static void set(object o, string field, object value) { o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value); }

    [Fact]
    public void MemVar_resets_on_tampering_and_checks_what_it_loads()
    {
        JobTests.Start("Playground");
        MemVar copy = new MemVar("m") { val = 10f };
        ((float[])copy.GetType().GetField("_vars", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(copy))[2] = 99f;
        Assert.Equal(0f, copy.val);
        MemVar check = new MemVar("m") { val = 10f };
        set(check, "hash2", 1f);
        Assert.Equal(0f, check.val);

        // Loading these three stored values resets val to 0. It also zeroes bad_sie and writes
        // 1180 to bad_zaman.
        PlayerPrefs.SetFloat("bad_sie", 10f); PlayerPrefs.SetFloat("bad_zaman", 1f); PlayerPrefs.SetFloat("bad_polo", 2f);
        MemVar bad = new MemVar("bad") { val = 5f };
        bad.load();
        Assert.Equal(0f, bad.val);
        Assert.Equal(0f, PlayerPrefs.GetFloat("bad_sie"));
        Assert.Equal(1180f, PlayerPrefs.GetFloat("bad_zaman"));

        // Loading with no stored keys gives 0 and writes no keys.
        MemVar missing = new MemVar("none") { val = 5f };
        missing.load();
        Assert.Equal(0f, missing.val);
        Assert.False(PlayerPrefs.HasKey("none_sie"));
    }

    [Fact]
    public void UniqueId_is_stored_once_and_cleared()
    {
        JobTests.Start("Playground");
        string id = UniqueId.GetUniqueID();
        Assert.Equal(id, PlayerPrefs.GetString("userUniqueId"));
        Assert.Equal(id, UniqueId.GetUniqueID());
        UniqueId.clearUniqueID();
        Thread.Sleep(5);
        Assert.NotEqual(id, UniqueId.GetUniqueID());
    }

    [Fact]
    public void Settings_default_and_chat_text_splits()
    {
        JobTests.Start("Playground");
        // The false default is also written to PlayerPrefs, because the stored 0 wins over the
        // fallback 5.
        Assert.False(CarController.useTouchInput);
        Assert.Equal(0, PlayerPrefs.GetInt("useTouchInput", 5));

        Localization.LoadCSV(new TextAsset("KEY,EN,AR\nk,a,b"));
        Assert.Equal("EN", LanguageSelector.gameLanguage);
        Assert.Equal("EN", PlayerPrefs.GetString("language"));

        // After the counter is reset, each updateText call shows the next line of the
        // CRLF-separated text.
        ChatPanelManager.setChatText("one\r\ntwo");
        ChatPanelManager.resetCounter();
        ChatPanelManager panel = new GameObject().AddComponent<ChatPanelManager>();
        panel.targetLabel = panel.gameObject.AddComponent<UILabel>();
        panel.updateText();
        Assert.Equal("one", panel.targetLabel.text);
        panel.updateText();
        Assert.Equal("two", panel.targetLabel.text);
    }
}
