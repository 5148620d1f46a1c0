/*
 * Runs the score screens against LeaderboardServer. Each test instance starts the server on a free
 * loopback port and sets HttpClient.DefaultProxy to it, so HttpClient requests to the score host
 * reach it; Dispose stops the server and clears the proxy. xUnit creates a new instance for each
 * test, so each test starts its own server. Tests add rows through the add endpoint, drive the
 * Scores screen, and read both Engine.Look and the rows the server holds. Failures are produced by
 * pointing the proxy at a newly found free port where nothing listens.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The score jobs, with the score server stand-in on a free loopback port as the game's proxy.</summary>
public class LeaderboardTests : IDisposable
{
    readonly int port = FreePort();
    readonly WebApplication server;

    public LeaderboardTests()
    {
        server = LeaderboardServer.LeaderboardServer.Create(port);
        server.StartAsync().Wait();
        // The proxy is set only after StartAsync has finished, so the first request finds the
        // server listening.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public void Dispose()
    {
        server.StopAsync().Wait();
        HttpClient.DefaultProxy = new WebProxy();
    }

    /// <summary>
    /// Port 0 lets the system pick an unused port. The listener is closed again, so the number can
    /// be taken by the server or, left unused, gives a port where connections fail.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int free = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();
        return free;
    }

    /// <summary>
    /// Returns the raw all-time rows: the result prefix that the add endpoint also returns, then a
    /// rank, name, tab and score for each row, as the send test shows.
    /// </summary>
    string ServerRows()
    {
        using var client = new HttpClient();
        return client.GetStringAsync("http://velvavan.example/showuserstats.php?game=apocrunner&show=gamealltime").Result;
    }

    /// <summary>
    /// Clicks each on-screen key, then waits 0.1 seconds so the name shown has caught up.
    /// </summary>
    static void Type(string symbols)
    {
        foreach (char symbol in symbols) Launch.Click("Canvas/Keyboard/" + symbol);
        Engine.Wait(0.1f);
    }

    /// <summary>The button's onClick with no frame after it, so what shows before the server answers can be read.</summary>
    static void Press(string path) => Launch.Find(path).GetComponent<Button>().onClick.Invoke();

    static string Info => Launch.Find("Canvas/ScoresScreen/Scroll/Info").GetComponent<Text>().text;

    [Fact]
    public void Leaderboard_tabs_show_the_rows_the_server_holds()
    {
        using (var client = new HttpClient())
            foreach (string entry in new[] { "name=Ann&score=300", "name=Bob&score=120" })
                Assert.Equal("true01", client.GetStringAsync("http://velvavan.example/adduserstats.php?game=apocrunner&ver=1.1.1&hash=x&" + entry).Result);
        Launch.Start();
        Launch.Click("Canvas/MainScreen/Scores");
        foreach (string tab in new[] { "Today", "Month", "AllTime" })
        {
            // Press runs no frame, so Loading shows with no rows yet. After 0.1 seconds the two
            // rows appear ranked by score and Info is empty.
            Press("Canvas/ScoresScreen/" + tab);
            Assert.Equal(Lang.strLoading, Info);
            Assert.DoesNotContain("Row0/Score", Engine.Look());
            Engine.Wait(0.1f);
            string screen = Engine.Look();
            Assert.Contains("Row0/Name:    1.     Ann", screen);
            Assert.Contains("Row0/Score: 300", screen);
            Assert.Contains("Row1/Name:    2.     Bob", screen);
            Assert.DoesNotContain("Row2/", screen);
            Assert.Equal("", Info);
        }

        // With regHash2 changed, the frame after Click is enough to show Connection failed with no
        // rows.
        Globals.regHash2 = "changed";
        Launch.Click("Canvas/ScoresScreen/Today");
        Assert.Equal(Lang.strConnectionFailed, Info);
        Assert.DoesNotContain("Row0/", Engine.Look());

        // With the proxy on a port where nothing listens, even a fresh launch shows the failure.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
        Launch.Start();
        Launch.Click("Canvas/MainScreen/Scores");
        Launch.Click("Canvas/ScoresScreen/Month");
        Engine.Wait(0.1f);
        Assert.Equal(Lang.strConnectionFailed, Info);
    }

    [Fact]
    public void Send_asks_the_name_first_then_uploads_the_best_score()
    {
        string prefs = Launch.NewPrefs("PlayerBestScore\t500\n");
        Launch.Start(prefs);
        Launch.Click("Canvas/MainScreen/Scores");
        Assert.True(Launch.Shows("Canvas/ScoresScreen/Send: [button]"));
        Launch.Click("Canvas/ScoresScreen/Send");
        Engine.Wait(0.1f);
        Assert.True(Launch.Shows("Canvas/NameConfirm/OK: [button]"));
        Assert.True(Launch.Shows("Canvas/Keyboard/OK: [button]"));
        Assert.False(Launch.Shows("Canvas/ScoresScreen/Send: [button]"));

        // One Backspace click turns Player into Playe. Held for 0.6 seconds it repeats and removes
        // three more characters, leaving Pl.
        Launch.Click("Canvas/Keyboard/Backspace");
        Engine.Wait(0.1f);
        Assert.True(Launch.Shows("Canvas/PlayerName: Playe"));
        Launch.Click("Canvas/Keyboard/Backspace", 0.6f);
        Engine.Wait(0.1f);
        Assert.True(Launch.Shows("Canvas/PlayerName: Pl"));
        // Thirteen letters are typed, but the name stops at ten characters: Pl plus ANNABCDE.
        Type("ANNABCDEFGHIJ");
        Assert.True(Launch.Shows("Canvas/PlayerName: PlANNABCDE"));
        Image caret = Launch.Find("Canvas/Keyboard/Caret").GetComponent<Image>();
        // Over 50 frames the caret's alpha takes only the values 0 and 0.6.
        var alphas = Enumerable.Range(0, 50).Select(_ => { Engine.Frame(); return caret.color.a; }).Distinct().OrderBy(a => a);
        Assert.Equal(new[] { 0f, 0.6f }, alphas);

        // Press shows Uploading before the reply arrives. After the reply, Send is disabled, the
        // keyboard is gone, and the prefs hold both the sent score and the name.
        Press("Canvas/NameConfirm/OK");
        Assert.Equal(Lang.strUploading, Launch.Find("Canvas/UploadConfirm/Window/Message").GetComponent<Text>().text);
        Engine.Wait(0.5f);
        Assert.True(Launch.Shows("Canvas/UploadConfirm/Window/Message: " + Lang.strUploadComplete));
        Assert.True(Launch.Shows("Canvas/ScoresScreen/Send: [button, disabled]"));
        Assert.False(Launch.Shows("Canvas/Keyboard/OK: [button]"));
        Assert.Contains("PlayerLastSendedScore\t500", File.ReadAllText(prefs));
        Assert.Contains("PlayerName\tPlANNABCDE", File.ReadAllText(prefs));
        Assert.Equal("true011. PlANNABCDE\t500", ServerRows());
        Launch.Click("Canvas/UploadConfirm/Window/OK");
        Assert.False(Launch.Shows("Canvas/UploadConfirm/Window/OK: [button]"));
    }

    [Fact]
    public void Send_keeps_the_old_name_on_escape_or_an_empty_name_and_says_when_the_upload_fails()
    {
        Launch.Start(Launch.NewPrefs("PlayerBestScore\t500\n"));
        Launch.Click("Canvas/MainScreen/Scores");
        Launch.Click("Canvas/ScoresScreen/Send");
        Type("X");
        // Escape drops the typed X and closes the keyboard and the confirmation, keeping Player.
        Engine.Key(KeyCode.Escape);
        Engine.Wait(0.5f);
        Assert.False(Launch.Find("Canvas/Keyboard"));
        Assert.False(Launch.Find("Canvas/NameConfirm"));
        Assert.True(Launch.Shows("Canvas/PlayerName: Player"));

        Launch.Click("Canvas/ScoresScreen/Send");
        // Holding Backspace for a second clears the name. OK on an empty name keeps Player, leaves
        // Send enabled and uploads nothing.
        Launch.Click("Canvas/Keyboard/Backspace", 1);
        Launch.Click("Canvas/Keyboard/OK");
        Engine.Wait(0.5f);
        Assert.True(Launch.Shows("Canvas/PlayerName: Player"));
        Assert.True(Launch.Shows("Canvas/ScoresScreen/Send: [button]"));
        Assert.False(Launch.Shows("Canvas/UploadConfirm/Window/OK: [button]"));
        Assert.Equal("true01", ServerRows());

        // With the proxy on a port where nothing listens, the upload reports failure and Send
        // stays enabled.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
        Launch.Click("Canvas/ScoresScreen/Send");
        Type("Z");
        Launch.Click("Canvas/NameConfirm/OK");
        Engine.Wait(0.5f);
        Assert.True(Launch.Shows("Canvas/UploadConfirm/Window/Message: " + Lang.strUploadFailed));
        Assert.True(Launch.Shows("Canvas/ScoresScreen/Send: [button]"));
    }

    [Fact]
    public void Tapping_the_name_changes_it_with_the_keyboard()
    {
        // With these prefs, clicking the name opens the keyboard directly, and the edited name is
        // kept in Globals and in the prefs file.
        string prefs = Launch.NewPrefs("PlayerName\tBob\nNameChanged\t1\n");
        Launch.Start(prefs);
        Launch.Click("Canvas/MainScreen/Scores");
        Launch.Click("Canvas/PlayerName");
        Type("X");
        Launch.Click("Canvas/Keyboard/OK");
        Engine.Wait(0.5f);
        Assert.False(Launch.Find("Canvas/Keyboard"));
        Assert.Equal("BobX", Globals.playerName);
        Assert.Contains("PlayerName\tBobX", File.ReadAllText(prefs));

        // An empty name is refused, and Escape discards the edit; in both cases the name stays
        // BobX.
        Launch.Click("Canvas/PlayerName");
        Launch.Click("Canvas/Keyboard/Backspace", 1);
        Launch.Click("Canvas/Keyboard/OK");
        Engine.Wait(0.5f);
        Assert.True(Launch.Shows("Canvas/PlayerName: BobX"));

        Launch.Click("Canvas/PlayerName");
        Type("Y");
        Engine.Key(KeyCode.Escape);
        Engine.Wait(0.5f);
        Assert.False(Launch.Find("Canvas/Keyboard"));
        Assert.Equal("BobX", Globals.playerName);
    }
}
