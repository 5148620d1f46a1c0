/*
 * Plays the game headless through Launch and Engine and checks the run: the intro, how the world
 * is laid and removed, jumping and flying, feathers, each way to die, pausing, the debug keys and
 * the fps label. Each test begins with Launch.Start, which points PlayerPrefs at a file, resets
 * the engine, seeds Random and builds the scene. Most tests then call Launch.Play to get through
 * the menu and intro into State.game. Game state is read from Globals, and what the screen shows
 * from Engine.Look, whose lines read as a path, a colon and the text. Some tests call Launch.Start
 * again to start over within one test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// Looked up on each use, so it is the player of whichever scene Launch.Start built last.
    /// </summary>
    static Rigidbody2D Body => Globals.player.GetComponent<Rigidbody2D>();

    static Transform Container => Launch.Find("PlatformContainer").transform;

    /// <summary>
    /// Groups instances by kind: "PlatformSky2(Clone)" loses "(Clone)" to give "PlatformSky2", then
    /// its trailing digits to give "PlatformSky".
    /// </summary>
    static string Kind(string name) => name.Replace("(Clone)", "").TrimEnd("0123456789".ToCharArray());

    /// <summary>
    /// Runs at most 600 frames and stops as soon as Globals.gameOver is set; fails the test if the
    /// run has not ended by then.
    /// </summary>
    static void RunUntilGameOver()
    {
        for (int i = 0; i < 600 && !Globals.gameOver; i++) Engine.Frame();
        Assert.True(Globals.gameOver);
    }

    [Fact]
    public void Play_runs_the_intro_then_the_run_shows_distance_and_wings_bar()
    {
        Launch.Start();
        Launch.Click("Canvas/MainScreen/Play");
        // Half a second after Play the intro is running, and the camera is between the menu's x of
        // -20 and the run's 0.
        Engine.Wait(0.5f);
        Assert.Equal(State.startAnim, Globals.gameState);
        Assert.InRange(Camera.main.transform.position.x, -19f, -1f);
        Engine.Wait(2);
        Assert.True(Launch.Find("BatsContainer(Clone)"));
        Assert.Equal(-30f, Globals.water.transform.position.x);
        Engine.Wait(2);
        // By 4.5 seconds, the same wait Launch.Play uses, the run has begun: the camera is at 0,
        // the water has moved into view and the wings bar is shown.
        Assert.Equal(State.game, Globals.gameState);
        Assert.Equal(0f, Camera.main.transform.position.x);
        Assert.InRange(Globals.water.transform.position.x, 1f, 16.5f);
        Assert.True(Globals.wingsBar.gameObject.activeInHierarchy);
        // The score grows by 7 to 9 in half a second, and the distance label shows it as
        // Sys.NormalizeTextScore formats it.
        int score = Globals.score;
        Engine.Wait(0.5f);
        Assert.InRange(Globals.score, score + 7, score + 9);
        Assert.True(Launch.Shows("Canvas/Distance: " + Sys.NormalizeTextScore(Globals.score.ToString())));
    }

    [Fact]
    public void The_world_is_laid_ahead_and_destroyed_behind()
    {
        Launch.Start(seed: 3);
        Launch.Play();
        var seen = new HashSet<string>();
        int frame = 0, most = 0;
        // The check runs before every frame but samples only every tenth one. It returns false, so
        // RunJumping goes on for the full 40 seconds or until game over.
        Launch.RunJumping(40, () =>
        {
            if (frame++ % 10 != 0) return false;
            seen.UnionWith(Launch.Tree(Container).Select(t => Kind(t.name)));
            foreach (string name in new[] { "Feather(Clone)", "PlatformSky0(Clone)", "PlatformSky1(Clone)", "PlatformSky2(Clone)", "PlatformSky3(Clone)" })
                if (Launch.Find(name)) seen.Add(Kind(name));
            // The largest child count seen stays between 3 and 12, so platforms are removed behind
            // the player as new ones are laid ahead.
            most = System.Math.Max(most, Container.childCount);
            return false;
        });
        foreach (string kind in new[] { "PlateSegment", "BorderL", "GrassLine", "GrassBundle", "GrassBundleSideL", "PlatformSmall", "PlatformLarge", "Feather", "PlatformSky", "Stone", "Thorns" })
            Assert.Contains(kind, seen);
        Assert.InRange(most, 3, 12);
        Assert.Equal(3, Launch.Find("Main Camera/Environment/Layer1").transform.childCount);

        // In the second part, solidPlatformInterval is float.MaxValue and distance is set to 1600
        // before every frame. The ?? keeps the first platform of type 2 that is found, and the run
        // stops once its cracked.done is set.
        Launch.Start(seed: 3);
        Launch.Play();
        Globals.platformGen.solidPlatformInterval = float.MaxValue;
        Platform cracked = null;
        Launch.RunJumping(40, () =>
        {
            Globals.distance = 1600;
            cracked = cracked ?? Container.Cast<Transform>().Select(t => t.GetComponent<Platform>()).FirstOrDefault(p => p.type == 2);
            return cracked && cracked.cracked.done;
        });
        Engine.Wait(0.5f);
        Assert.True(cracked.cracked.done);
        Assert.True(cracked.cracked.fragment.localPosition.y < -3);
        Assert.True(cracked.cracked.fragment.childCount > 0);

        // In the third part, with captureFramerate at 30, Segment3 already moves left at exactly
        // globalSpeed when the run begins.
        Launch.Start();
        Time.captureFramerate = 30;
        Launch.Play();
        Assert.Equal(-Globals.globalSpeed, Launch.Find("Segment3").GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void Jumps_double_jumps_then_flies_while_the_wings_bar_lasts()
    {
        Launch.Start();
        Launch.Play();
        // With half a bar of wings, Space starts a jump with upward speed above 8. 0.4 seconds
        // later the player has slowed below 4, and UpArrow then gives a second jump as strong.
        Globals.wingsBar.fill = 0.5f;
        Engine.Key(KeyCode.Space);
        Assert.True(Body.velocity.y > 8);
        Engine.Wait(0.4f);
        Assert.True(Body.velocity.y < 4);
        Engine.Key(KeyCode.UpArrow);
        Assert.True(Body.velocity.y > 8);
        Engine.Wait(0.5f);
        float y = Globals.player.transform.position.y;
        // Holding the mouse button for half a second lifts the player more than a unit and takes
        // the bar from 0.5 to about 0.35, near 0.3 a second. After release the wings are folded
        // and gravityScale is 3.
        Engine.Key(KeyCode.Mouse0, 0.5f);
        Assert.True(Globals.player.transform.position.y > y + 1);
        Assert.InRange(Globals.wingsBar.fill, 0.33f, 0.37f);
        Assert.False(Globals.playerWings.isSpread);
        Assert.Equal(3f, Body.gravityScale);
        Assert.False(Globals.gameOver);
    }

    [Fact]
    public void A_feather_touched_fills_the_wings_bar_plays_and_goes()
    {
        Launch.Start();
        Launch.Play();
        Vector3 p = Globals.player.transform.position;
        GameObject feather = Globals.platformGen.CreateFeather(new Vector2(p.x + 3, p.y + 0.5f));
        Engine.Wait(0.3f);
        Assert.Equal(0.03f, Globals.wingsBar.fill, 3);
        // The feather's sound is playing on pickup. A second later the object is destroyed, which
        // Unity's bool conversion reports as false.
        Assert.True(feather.GetComponent<AudioSource>().isPlaying);
        Engine.Wait(1);
        Assert.False(feather);
    }

    /// <summary>
    /// One run for each way to end it: an obstacle of each kind placed ahead, the R key, or water,
    /// where nothing is placed and RunUntilGameOver never jumps.
    /// </summary>
    [Theory]
    [InlineData("stone")]
    [InlineData("thorns")]
    [InlineData("saw")]
    [InlineData("water")]
    [InlineData("R")]
    public void Each_death_switches_on_the_ragdoll_and_game_over_brings_back_the_menu(string cause)
    {
        string prefs = Launch.NewPrefs();
        Launch.Start(prefs);
        Launch.Play();
        // Picks the first platform whose right end, x plus half its length, lies between -1 and 8.
        // First throws if no platform matches.
        Platform ahead = Container.Cast<Transform>().Select(t => t.GetComponent<Platform>())
            .First(p => p.transform.position.x + p.length / 2 > -1 && p.transform.position.x + p.length / 2 < 8);
        Data data = Globals.data;
        if (cause == "R") Engine.Key(KeyCode.R);
        else if (cause != "water") Globals.platformGen.CreateObstacle(ahead, cause == "stone" ? data.stone : cause == "thorns" ? data.thorns : data.saw);
        RunUntilGameOver();
        Ragdoll ragdoll = Globals.ragdoll;
        // Every cause except water leaves a ragdoll. Pieces appear on its spine only for thorns
        // and saw; the head joint loses its limits only for thorns and is switched off only for
        // saw.
        Assert.Equal(cause != "water", (bool) ragdoll);
        if (ragdoll)
        {
            Assert.Equal(cause == "thorns" || cause == "saw", ragdoll.spine.transform.childCount > 0);
            Assert.Equal(cause != "thorns", ragdoll.head.GetComponent<HingeJoint2D>().useLimits);
            Assert.Equal(cause != "saw", ragdoll.head.GetComponent<HingeJoint2D>().enabled);
        }
        Assert.Equal(cause == "water", Globals.water.transform.Cast<Transform>().Any(t => t.name == "WaterSplash(Clone)"));
        int score = Globals.score;

        // Four seconds later the menu is back: water and camera are at their menu places and the
        // ragdoll is gone. The score is stored in the prefs file as name, tab, value and shown as
        // both best and last.
        Engine.Wait(4);
        Assert.Equal(State.menu, Globals.gameState);
        Assert.True(Globals.water.transform.position.x == -30);
        Assert.Equal(-20f, Camera.main.transform.position.x);
        Assert.False(ragdoll);
        Assert.True(Launch.Find("MainMenuObjects(Clone)"));
        Assert.Contains("PlayerBestScore\t" + score, File.ReadAllText(prefs));
        Assert.True(Launch.Shows("Canvas/MainScreen/Best: " + Sys.NormalizeTextScore(score.ToString())));
        Assert.True(Launch.Shows("Canvas/MainScreen/Last: " + Sys.NormalizeTextScore(score.ToString())));
        Launch.Play();
    }

    [Fact]
    public void Pause_stops_time_and_exit_to_menu_ends_the_run_with_the_score_saved()
    {
        string prefs = Launch.NewPrefs();
        Launch.Start(prefs);
        Launch.Play();
        // Escape pauses by setting timeScale to 0. The pause menu shows the score while the
        // distance label does not, and a second of waiting leaves the score unchanged.
        Engine.Key(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        string score = Sys.NormalizeTextScore(Globals.score.ToString());
        Assert.True(Launch.Shows("Canvas/InGameScreen/IngameMenu/Score: " + score));
        Assert.False(Launch.Shows("Canvas/Distance: " + score));
        Engine.Wait(1);
        Assert.Equal(score, Sys.NormalizeTextScore(Globals.score.ToString()));
        Engine.Key(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Launch.Shows("Canvas/InGameScreen/IngameMenu/Resume: [button]"));

        // The same flow through buttons: pause and resume, then Exit to menu, where No returns to
        // the pause menu and Yes ends the run.
        Launch.Click("Canvas/Distance/Pause");
        Assert.Equal(State.paused, Globals.gameState);
        Launch.Click("Canvas/InGameScreen/IngameMenu/Resume");
        Assert.Equal(State.game, Globals.gameState);
        Launch.Click("Canvas/Distance/Pause");
        Launch.Click("Canvas/InGameScreen/IngameMenu/ExitToMenu");
        Launch.Click("Canvas/InGameScreen/ExitMainMenu/No");
        Assert.True(Launch.Shows("Canvas/InGameScreen/IngameMenu/Resume: [button]"));
        Launch.Click("Canvas/InGameScreen/IngameMenu/ExitToMenu");
        Assert.True(Launch.Shows("Canvas/InGameScreen/ExitMainMenu/Yes: [button]"));
        Launch.Click("Canvas/InGameScreen/ExitMainMenu/Yes");
        int final = Globals.score;
        Engine.Wait(5);
        Assert.Equal(State.menu, Globals.gameState);
        Assert.True(Launch.Shows("Canvas/MainScreen/Best: " + Sys.NormalizeTextScore(final.ToString())));
        Assert.Contains("PlayerBestScore\t" + final, File.ReadAllText(prefs));
        Assert.Equal(MD5.MD5Sum("REG_CHECK_SALT_PLACEHOLDER"), Globals.regHash2);
    }

    /// <summary>
    /// After 1.2 seconds the bats are out. B gives their container 50 children, Z forces a solid
    /// stretch starting at 3500, and X sets the best score to 999999999.
    /// </summary>
    [Fact]
    public void Debug_keys_make_bats_jump_distance_set_best_score_and_force_a_solid_run()
    {
        Launch.Start();
        Launch.Play();
        Engine.Wait(1.2f);
        Engine.Key(KeyCode.B);
        Assert.Equal(50, Launch.Find("BatsContainer(Clone)").transform.childCount);
        Assert.False(Globals.platformGen.solidPlatformFlag);
        Engine.Key(KeyCode.Z);
        Assert.True(Globals.platformGen.solidPlatformFlag);
        Assert.Equal(3500, Globals.platformGen.startSolidPlatformPos);
        Engine.Key(KeyCode.X);
        Assert.Equal(999999999, Globals.bestScore);

        Launch.Start();
        Launch.Play();
        Engine.Key(KeyCode.P);
        Assert.True(Globals.platformGen.solidPlatformFlag);
        Assert.InRange(Globals.platformGen.startSolidPlatformPos, 1, 100);
    }

    [Fact]
    public void Fps_label_shows_the_frame_rate()
    {
        // Two seconds in the menu; Look prints the label's name before its own text, which is why
        // the word appears twice.
        Launch.Start();
        Engine.Wait(2);
        Assert.Contains("Fps: Fps: 60.00", Engine.Look());
    }
}
