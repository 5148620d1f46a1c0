/*
 * Checks the main menu: what launch shows from saved prefs, the fade-in and the moving menu world,
 * the screens opened and closed by buttons and Escape, settings that last to the next launch, and
 * the share buttons. Prefs are files of name, tab, value lines, and passing the same file to
 * Launch.Start again stands for the next launch. Two tests redirect Console.Out to read what the
 * engine prints and restore it in finally, so later tests print to the console again.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Holds a best score, a name, sound off and a last sent score of 5.
    /// </summary>
    const string Saved = "PlayerBestScore\t1234567\nPlayerName\tBob\nSettingsSound\t0\nPlayerLastSendedScore\t5\n";

    [Fact]
    public void Launch_fades_in_the_main_screen_with_the_saved_scores_and_runs_the_menu_world()
    {
        Launch.Start(Launch.NewPrefs(Saved));
        Assert.True(Globals.transitPlane.enabled);
        // Scores show a space between each group of three digits. Last shows 0 even though
        // PlayerLastSendedScore is 5, and SettingsSound 0 sets the volume to 0.
        Assert.True(Launch.Shows("Canvas/MainScreen/Best: 1 234 567"));
        Assert.True(Launch.Shows("Canvas/MainScreen/Last: 0"));
        Assert.True(Launch.Shows("Canvas/PlayerName: Bob"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Launch.Find("Main Camera/ScreenSmoke").activeSelf);
        Vector2 mid = Globals.backgroundMid.GetComponent<Renderer>().material.mainTextureOffset;

        // After 1.5 seconds the fade plane is transparent and disabled, and the middle
        // background's texture offset has moved.
        Engine.Wait(1.5f);
        Assert.False(Globals.transitPlane.enabled);
        Assert.Equal(0f, Globals.transitPlane.color.a, 2);
        Assert.NotEqual(mid, Globals.backgroundMid.GetComponent<Renderer>().material.mainTextureOffset);
        Transform layer1 = Launch.Find("Main Camera/Environment/Layer1").transform;
        Assert.Equal(3, layer1.childCount);
        // A second later the first element of Layer1 is further left. The player stands near x
        // -4.5, y 0.6, and the camera stays at -20.
        float elementX = layer1.GetChild(0).position.x;
        Engine.Wait(1);
        Assert.True(layer1.GetChild(0).position.x < elementX);
        Vector3 player = Globals.player.transform.position;
        Assert.InRange(player.x, -4.6f, -4.4f);
        Assert.Equal(0.6f, player.y, 1);
        Assert.Equal(-20f, Camera.main.transform.position.x);
    }

    [Fact]
    public void Menu_screens_open_and_close_by_buttons_and_escape()
    {
        Launch.Start();
        Launch.Click("Canvas/MainScreen/Scores");
        Engine.Wait(1);
        Assert.True(Launch.Shows("Canvas/ScoresScreen/Back: [button]"));
        Assert.False(Launch.Shows("Canvas/MainScreen/Play: [button]"));
        Launch.Click("Canvas/ScoresScreen/Back");
        Engine.Wait(1);
        Assert.True(Launch.Shows("Canvas/MainScreen/Play: [button]"));
        // GameObject.Find finds only active objects, so once closed the scores screen is either
        // gone or inactive.
        Assert.False(Launch.Find("Canvas/ScoresScreen"));

        // SettingsButton toggles the settings panel, and opening Scores closes it.
        Launch.Click("Canvas/MainScreen/SettingsButton");
        Assert.True(Launch.Shows("Canvas/Settings/GraphicsOn: [button]"));
        Launch.Click("Canvas/MainScreen/SettingsButton");
        Engine.Wait(1);
        Assert.False(Launch.Shows("Canvas/Settings/GraphicsOn: [button]"));
        Launch.Click("Canvas/MainScreen/SettingsButton");
        Assert.True(Launch.Shows("Canvas/Settings/GraphicsOn: [button]"));
        Launch.Click("Canvas/MainScreen/Scores");
        Engine.Wait(0.1f);
        Assert.False(Launch.Shows("Canvas/Settings/GraphicsOn: [button]"));
        Launch.Click("Canvas/ScoresScreen/Back");

        // Escape on the main screen opens the exit screen, and a second Escape closes it, as No
        // does.
        Engine.Key(KeyCode.Escape);
        Engine.Wait(1);
        Assert.True(Launch.Shows("Canvas/ExitScreen/Yes: [button]"));
        Engine.Key(KeyCode.Escape);
        Engine.Wait(1);
        Assert.True(Launch.Shows("Canvas/MainScreen/Exit: [button]"));
        Assert.False(Launch.Shows("Canvas/ExitScreen/Yes: [button]"));
        Launch.Click("Canvas/MainScreen/Exit");
        Launch.Click("Canvas/ExitScreen/No");
        Engine.Wait(1);
        Assert.True(Launch.Shows("Canvas/MainScreen/Exit: [button]"));

        // Engine.Run takes console commands; after Yes on the exit screen, the final look prints
        // no line under Canvas.
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Engine.Run(new StringReader("click Canvas/MainScreen/Exit\nwait 1\nclick Canvas/ExitScreen/Yes\nlook\n"));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Canvas/", output.ToString());
    }

    [Fact]
    public void Settings_switch_graphics_and_sound_and_are_back_at_the_next_launch()
    {
        string prefs = Launch.NewPrefs();
        Launch.Start(prefs);
        Launch.Click("Canvas/MainScreen/SettingsButton");
        // Each switch button is named for the current state. Clicking GraphicsOn turns graphics
        // off: it hides the smoke, Layer1 and the water gradient and turns the background gray at
        // 25. Clicking SoundOn mutes the sound.
        Launch.Click("Canvas/Settings/GraphicsOn");
        Launch.Click("Canvas/Settings/SoundOn");
        Engine.Wait(0.1f);
        Assert.False(Globals.data.quality.screenSmoke.activeSelf);
        Assert.False(Globals.data.quality.layer1Env.activeSelf);
        Assert.False(Globals.data.quality.waterGrad1.activeSelf);
        Assert.Equal(new Color32(25, 25, 25, 255), (Color32) Launch.Find("Main Camera/Environment/Background").GetComponent<SpriteRenderer>().color);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Launch.Shows("Canvas/Settings/GraphicsOff: [button]"));
        Assert.True(Launch.Shows("Canvas/Settings/SoundOff: [button]"));

        // The same prefs file at the next launch brings both settings back off. GraphicsOff and
        // SoundOff then turn them on again.
        Launch.Start(prefs);
        Assert.False(Globals.data.quality.screenSmoke.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Launch.Click("Canvas/MainScreen/SettingsButton");
        Assert.False(Launch.Shows("Canvas/Settings/GraphicsOn: [button]"));
        Launch.Click("Canvas/Settings/GraphicsOff");
        Launch.Click("Canvas/Settings/SoundOff");
        Engine.Wait(0.1f);
        Assert.True(Globals.data.quality.screenSmoke.activeSelf);
        Assert.Equal(new Color32(0, 0, 0, 255), (Color32) Launch.Find("Main Camera/Environment/Background").GetComponent<SpriteRenderer>().color);
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Launch.Shows("Canvas/Settings/GraphicsOn: [button]"));
        Assert.True(Launch.Shows("Canvas/Settings/SoundOn: [button]"));
    }

    [Fact]
    public void Share_buttons_open_their_urls_with_the_best_score_and_vk_shows_only_in_russian()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        CultureInfo culture = CultureInfo.CurrentUICulture;
        Console.SetOut(output);
        try
        {
            Launch.Start(Launch.NewPrefs(Saved));
            Engine.Wait(0.1f);
            Assert.False(Launch.Shows("Canvas/MainScreen/Vk: [button]"));
            Launch.Click("Canvas/MainScreen/Facebook");
            Launch.Click("Canvas/MainScreen/Twitter");
            // The culture is set before Launch.Start, and the Vk button shows only under ru-RU.
            // The culture and the console are restored in finally.
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            Launch.Start(Launch.NewPrefs(Saved));
            Engine.Wait(0.1f);
            Assert.True(Launch.Shows("Canvas/MainScreen/Vk: [button]"));
            Launch.Click("Canvas/MainScreen/Vk");
        }
        finally
        {
            Console.SetOut(console);
            CultureInfo.CurrentUICulture = culture;
        }
        // Each opened link is printed as an open URL line, with the spaces in the best score sent
        // as plus signs.
        string[] lines = output.ToString().Split('\n');
        Assert.Contains(lines, l => l.StartsWith("open URL: https://www.facebook.com/dialog/feed?") && l.Contains("I+scored+1+234+567+points"));
        Assert.Contains(lines, l => l.StartsWith("open URL: http://twitter.com/intent/tweet?text=I+scored+1+234+567+points"));
        Assert.Contains(lines, l => l.StartsWith("open URL: https://vk.com/share.php?") && l.Contains("1+234+567"));
    }
}
