using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does: the built scene on the stand-in's frame loop.</summary>
static class Launch
{
    public static string NewPrefs(string contents = "")
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        File.WriteAllText(path, contents);
        return path;
    }

    public static void Start(string prefs = null, int seed = 1)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs ?? NewPrefs());
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Scene.Build();
        Engine.Frame();
    }

    public static void Click(string path, float seconds = 0) => Assert.Null(Engine.Click(path, seconds));

    /// <summary>Play, then the intro, until the run begins.</summary>
    public static void Play()
    {
        Click("Canvas/MainScreen/Play");
        Engine.Wait(4.5f);
        Assert.Equal(State.game, Globals.gameState);
    }

    public static bool Shows(string line) => Engine.Look().Split('\n').Any(l => l.TrimEnd() == line);

    public static GameObject Find(string name) => GameObject.Find(name);

    public static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));

    static bool Ground(float x, float y, float depth) =>
        Physics2D.Raycast(new Vector2(x, y), -Vector2.up, depth, Globals.player.layerMask).collider != null;

    /// <summary>Runs frames until done or game over, pressing Space as a player would when a gap or a wall lies just ahead.</summary>
    public static void RunJumping(float seconds, Func<bool> done = null)
    {
        for (int i = 0; i < seconds * 60 && !Globals.gameOver; i++)
        {
            if (done != null && done()) return;
            Vector3 p = Globals.player.transform.position;
            bool wall = Physics2D.Raycast(new Vector2(p.x + 1f, p.y - 0.2f), Vector2.right, 2.5f, Globals.player.layerMask).collider != null;
            if (Ground(p.x + 1.12f, p.y, 0.8f) && (wall || !Ground(p.x + 2.6f, p.y, 4f))) Engine.Key(KeyCode.Space);
            else Engine.Frame();
        }
    }
}
