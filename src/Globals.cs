/*
 * Holds the game's shared state in static fields, so other components read values such as
 * Globals.gameOver, globalSpeed, worldOffset and player directly instead of keeping their own
 * references. Start fills them once. It calls Sys.LoadParameters, resets speeds, distance and
 * score, and looks up scene objects by name or hierarchy path. It then hides the in-game UI,
 * refreshes the main-screen scores, and finally applies the graphics and sound settings through
 * gameMenu. Update assigns nothing, so after Start these values change only when other code writes
 * to the fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;

[Serializable]
public class Globals : MonoBehaviour
{
    [NonSerialized]
    public static float globalSpeed;
    [NonSerialized]
    public static float maxSpeed;
    [NonSerialized]
    public static float menuSpeed;
    [NonSerialized]
    public static float distance;
    [NonSerialized]
    public static int gameState;
    [NonSerialized]
    public static bool gameOver;
    [NonSerialized]
    public static Player player;
    [NonSerialized]
    public static PlayerWings playerWings;
    [NonSerialized]
    public static Ragdoll ragdoll;
    [NonSerialized]
    public static Water water;
    [NonSerialized]
    public static Canvas canvas;
    [NonSerialized]
    public static GameObject eventSys;
    [NonSerialized]
    public static PlatformGenerator platformGen;
    /// <summary>
    /// Moves the off-screen cutoff that Platform uses; with the -20 set in Start, a platform is
    /// destroyed once its right edge passes x = -40.
    /// </summary>
    [NonSerialized]
    public static float worldOffset;
    [NonSerialized]
    public static GameController controller;
    [NonSerialized]
    public static GameObject platformContainer;
    [NonSerialized]
    public static GameObject smokePlane;
    [NonSerialized]
    public static SpriteRenderer transitPlane;
    [NonSerialized]
    public static Keyboard keyboard;
    [NonSerialized]
    public static GameMenu gameMenu;
    [NonSerialized]
    public static WingsBar wingsBar;
    [NonSerialized]
    public static GameObject menuScreen;
    [NonSerialized]
    public static GameObject gameMenuScreen;
    [NonSerialized]
    public static AudioSource ambientMusic;
    [NonSerialized]
    public static Text distText;
    [NonSerialized]
    public static string version = "1.1.1";
    [NonSerialized]
    public static MainScreenScores mainScreenScores;
    [NonSerialized]
    public static GameObject backgroundMid;
    [NonSerialized]
    public static Data data;
    [NonSerialized]
    public static int score;
    [NonSerialized]
    public static int launchCounter;
    [NonSerialized]
    public static int bestScore;
    [NonSerialized]
    public static int lastSendedScore;
    [NonSerialized]
    public static string scoreHash;
    [NonSerialized]
    public static string scoreHashPause;
    [NonSerialized]
    public static string regHash;
    [NonSerialized]
    public static string regHash2;
    [NonSerialized]
    public static int nameChanged;
    [NonSerialized]
    public static string playerName = "Player";
    [NonSerialized]
    public static string playerNameChange;
    [NonSerialized]
    public static int sound;
    [NonSerialized]
    public static int graphics;
    [NonSerialized]
    public static string defaultPlayerName = "Player";
    [NonSerialized]
    public static int defaultSound = 1;
    [NonSerialized]
    public static int defaultGraphics = 1;

    public virtual void Start()
    {
        // Runs first, so graphics, sound and playerName are read further down only after the
        // parameters have been loaded.
        Sys.LoadParameters();
        Globals.globalSpeed = 6F;
        Globals.maxSpeed = 16F;
        Globals.menuSpeed = 1.6F;
        Globals.distance = 0;
        Globals.score = 0;
        Globals.gameOver = false;
        // Each lookup assumes the named object exists and is active in the scene; otherwise
        // GameObject.Find returns null and the following GetComponent call throws.
        Globals.player = (Player)GameObject.Find("Player").GetComponent(typeof(Player));
        Globals.playerWings = (PlayerWings)GameObject.Find("PlayerWings").GetComponent(typeof(PlayerWings));
        Globals.water = (Water)GameObject.Find("Water").GetComponent(typeof(Water));
        Globals.data = (Data)GameObject.Find("MainController").GetComponent(typeof(Data));
        Globals.canvas = (Canvas)GameObject.Find("Canvas").GetComponent(typeof(Canvas));
        Globals.platformGen = (PlatformGenerator)GameObject.Find("MainController").GetComponent(typeof(PlatformGenerator));
        Globals.controller = (GameController)GameObject.Find("MainController").GetComponent(typeof(GameController));
        Globals.eventSys = GameObject.Find("EventSystem");
        Globals.platformContainer = GameObject.Find("PlatformContainer");
        Globals.gameState = State.menu;
        // A slash path such as Main Camera/ScreenSmoke picks the child by its place in the
        // hierarchy, not just any object with that name.
        Globals.smokePlane = GameObject.Find("Main Camera/ScreenSmoke");
        Globals.transitPlane = (SpriteRenderer)GameObject.Find("Main Camera/TransitionPlane").GetComponent(typeof(SpriteRenderer));
        Globals.gameMenu = (GameMenu)GameObject.Find("MainController").GetComponent(typeof(GameMenu));
        Globals.menuScreen = GameObject.Find("Canvas/MainScreen");
        Globals.gameMenuScreen = GameObject.Find("Canvas/InGameScreen");
        // These UI objects are found while still active and only then disabled, because
        // GameObject.Find does not return inactive objects; in the reverse order the fields would
        // stay null.
        Globals.gameMenuScreen.SetActive(false);
        Globals.wingsBar = (WingsBar)GameObject.Find("WingsBar").GetComponent(typeof(WingsBar));
        Globals.wingsBar.gameObject.SetActive(false);
        Globals.ambientMusic = (AudioSource)GameObject.Find("AmbientMusic").GetComponent(typeof(AudioSource));
        Globals.distText = (Text)GameObject.Find("Canvas/Distance").GetComponent(typeof(Text));
        Globals.distText.gameObject.SetActive(false);
        Globals.mainScreenScores = (MainScreenScores)GameObject.Find("MainController").GetComponent(typeof(MainScreenScores));
        Globals.mainScreenScores.UpdateMainScreenScores();
        // The editable name starts out as a copy of the current player name.
        Globals.playerNameChange = Globals.playerName;
        Globals.backgroundMid = GameObject.Find("Main Camera/Environment/BackgroundMid");
        Globals.worldOffset = -20;
        // This last write is the value in effect when Start returns, so platforms and segments
        // start scrolling left at 1 unit per second rather than at the 6 set above.
        Globals.globalSpeed = 1;

        // The stored integer settings are turned into booleans with Sys.IntToBool before they are
        // applied, and the button state is refreshed only after both settings are set.
        Globals.gameMenu.ChangeSettingGfx(Sys.IntToBool(Globals.graphics));
        Globals.gameMenu.ChangeSettingSound(Sys.IntToBool(Globals.sound));
        Globals.gameMenu.ChangeSettingButtonsState();
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
