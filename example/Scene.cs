// Builds, in code, the scene that Unity's editor would load (shared/scene.md): the objects that the
// scripts look up, the prefabs that they instantiate, the fields the editor would set and the buttons'
// wiring. Art and sound are blank placeholders: sprites with no pixels, audio clips with a length.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole playable scene in one call to Build. First it adds the main controller's
/// scripts. BuildPrefabs then fills the Data component with prefab objects. Next come the player,
/// the water, the camera with its backgrounds, and the starting ground, which is instantiated from
/// those prefabs. BuildCanvas comes last: it makes the UI and wires each button to GameMenu and
/// GameController methods through lambdas. Small helpers each add one kind of component and set the
/// values that the scripts read, so a change to a collider or clip length is made in one place.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The scripts compare against these layer numbers: Saw kills only when the root of what it
    /// touches is on layer 8, so PlayerLayer must stay 8. Ground masks come from GroundLayer as 1
    /// &lt;&lt; 10 = 1024.
    /// </summary>
    public const int PlayerLayer = 8, RagdollLayer = 9, GroundLayer = 10;

    /// <summary>
    /// The layer is set on this one object only and is never inherited by children. Position is set
    /// after parenting, so x and y count from the parent when one is given and are world values
    /// otherwise.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        // Assigning Transform.parent keeps the world position, which is why localPosition is
        // written on the next line rather than before.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Components are kept in the order they are added, and GetComponent returns the first match,
    /// so the order of these calls on one object matters.
    /// </summary>
    static T With<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// The offset shifts the box centre away from the object's origin. With length L, an x offset
    /// of L/2 puts the left edge on the origin: a width of 8 at offset 4 spans 0 to 8.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, float x, float y, bool trigger = false)
    {
        var box = With<BoxCollider2D>(go);
        box.size = new Vector2(width, height);
        box.offset = new Vector2(x, y);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A kinematic body is moved only by scripts. A non-kinematic one, as in each ragdoll part, is
    /// moved by physics.
    /// </summary>
    static Rigidbody2D Body(GameObject go, bool kinematic)
    {
        var rb = With<Rigidbody2D>(go);
        rb.isKinematic = kinematic;
        return rb;
    }

    /// <summary>
    /// Each source gets its own new clip that has only a length, with 0.5 s by default, so code
    /// timed on clip length still has a duration to wait for.
    /// </summary>
    static AudioSource Audio(GameObject go, float clipLength = 0.5f, bool loop = false)
    {
        var source = With<AudioSource>(go);
        source.clip = new AudioClip { length = clipLength };
        source.loop = loop;
        return source;
    }

    static SpriteRenderer Sprite(GameObject go)
    {
        var sr = With<SpriteRenderer>(go);
        sr.sprite = new Sprite();
        return sr;
    }

    /// <summary>
    /// Returns count separate empty sprites. For example, Sprites(8) gives the eight frames a
    /// splash animates through.
    /// </summary>
    static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();

    /// <summary>
    /// Objects made here go to Engine.MakePrefab and then serve as sources for Object.Instantiate.
    /// Instantiate copies their whole child tree and points references inside the tree at the
    /// copies.
    /// </summary>
    static GameObject Prefab(string name) => Engine.MakePrefab(new GameObject(name));

    /// <summary>
    /// make receives each index from 0 to count - 1, and these builders use it in the object names.
    /// </summary>
    static GameObject[] Prefabs(int count, System.Func<int, GameObject> make) => Enumerable.Range(0, count).Select(make).ToArray();

    /// <summary>
    /// Adding a RectTransform replaces the plain Transform the object was created with. Activity is
    /// set last, so an inactive screen is still fully built and wired.
    /// </summary>
    static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent);
        With<RectTransform>(go);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = With<Text>(UI(name, parent));
        label.text = text;
        return label;
    }

    /// <summary>
    /// The listener runs only when the button is clicked, so a lambda may name a menu field that is
    /// assigned further down. For example, the GraphicsOn handler uses btnGfxOff, which is set on
    /// the following line.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var button = With<Button>(UI(name, parent, active));
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A panel with an Animator whose "show" starts false; a re-activated one disables itself when hidden.</summary>
    static GameObject Panel(string name, Transform parent, bool active, bool disablesWhenHidden = true)
    {
        GameObject go = UI(name, parent, active);
        var animator = With<Animator>(go);
        animator.SetBool("show", false);
        // Passing false leaves the panel active after it hides. The upload window, the in-game
        // menu and the exit-to-menu question are built this way.
        if (disablesWhenHidden)
        {
            With<ScreenUpdater>(go);
            animator.CallWhenTrue("hide", 0.3f, "DisableSelf");
        }
        return go;
    }

    static GameObject Platform(string name, float length, int type, bool sky = false)
    {
        GameObject go = Prefab(name);
        go.layer = GroundLayer;
        var platform = With<global::Platform>(go);
        platform.length = length;
        platform.type = type;
        Body(go, true);
        // Cracked platforms (type 2) get a 10-long solid part; other types get a box as long as
        // the platform. Sky platforms get a box 1 high instead of 2. For example, length 16 with
        // type 1 gives a 16 x 2 box at offset (8, -1), covering x 0 to 16 and y -2 to 0. A sky
        // platform of length 8 gives an 8 x 1 box covering y -1 to 0.
        Box(go, type == 2 ? 10 : length, sky ? 1 : 2, (type == 2 ? 10 : length) / 2, sky ? -0.5f : -1);
        if (type == 2)
        {
            // The fragment needs GroundLayer passed explicitly, because layers are not inherited
            // from the parent. Its 6-wide box at offset 3 covers x 10 to 16, right after the
            // 10-long solid part.
            GameObject fragment = Make("Fragment", go.transform, 10, 0, GroundLayer);
            Box(fragment, 6, 2, 3, -1);
            platform.cracked.fragment = fragment.transform;
            platform.cracked.fragment_EndPos = new Vector2(10.5f, -12);
            platform.cracked.smoke = Make("Smoke", go.transform, 10, 0);
            Audio(go, 1f);
        }
        return go;
    }

    /// <summary>
    /// Water and blood splashes share this build: an eight-frame AnimateAndDestroy with a 0.4 s
    /// sound.
    /// </summary>
    static GameObject Splash(string name)
    {
        GameObject go = Prefab(name);
        Sprite(go);
        With<AnimateAndDestroy>(go).sprites = Sprites(8);
        Audio(go, 0.4f);
        return go;
    }

    public static void Build()
    {
        // MainController first, with Globals first, so that Globals.Start runs before the rest.
        GameObject main = Make("MainController");
        With<Globals>(main);
        var data = With<Data>(main);
        var generator = With<PlatformGenerator>(main);
        var controller = With<GameController>(main);
        var menu = With<GameMenu>(main);
        var scores = With<MainScreenScores>(main);

        // BuildPrefabs must come before the ground below, which instantiates data.mainMenuObjects,
        // data.plateSegment and data.platformSky.
        BuildPrefabs(data);
        // Only bit 10 is set, giving 1024. Player and Water both receive this mask.
        int groundMask = 1 << GroundLayer;

        // Player: runs at x -4.5, kinematic until a game starts.
        GameObject player = Make("Player", null, -3.75f, 0.3798665f, PlayerLayer);
        var playerScript = With<Player>(player);
        Rigidbody2D body = Body(player, true);
        body.mass = 7.5f;
        body.gravityScale = 3;
        With<Animator>(player);
        Audio(player, 0.3f);
        Box(player, 1, 1.8f, 0, 0.3f);
        var parts = new (string name, float x, float y)[]
        {
            ("ass", 0, 0.2f), ("spine", 0, 0.6f), ("neck", 0.1f, 0.9f), ("head", 0.2f, 1.1f), ("shoulderL", 0, 0.8f),
            ("shoulderR", 0, 0.8f), ("forearmL", 0.2f, 0.5f), ("forearmR", -0.2f, 0.5f), ("thighL", 0.1f, 0),
            ("thighR", -0.1f, 0), ("legL", 0.2f, -0.3f), ("legR", -0.2f, -0.3f), ("footL", 0.3f, -0.55f), ("footR", -0.1f, -0.55f),
        };
        // Each part name must match a public GameObject field of Player, because the field is
        // looked up by reflection. A name with no matching field makes GetField return null, and
        // SetValue on it throws.
        foreach (var part in parts)
            typeof(Player).GetField(part.name).SetValue(playerScript, Make(part.name, player.transform, part.x, part.y, PlayerLayer));
        playerScript.jumpAsrc = Audio(Make("JumpSound", player.transform, 0, 0, PlayerLayer));
        playerScript.layerMask = groundMask;
        // The wings are a separate root object rather than a child of the player, so parenting
        // does not move them with the player.
        GameObject wings = Make("PlayerWings");
        With<PlayerWings>(wings);
        With<Animator>(wings);
        Audio(wings, 0.6f);
        playerScript.wings = wings;

        // Water: off to the left; its trigger lies under the player wherever the script moves it.
        GameObject water = Make("Water", null, -30, -6);
        With<Water>(water).layerMask = groundMask;
        Audio(water, 2f, true);
        Box(water, 70, 4, 0, 0, true);
        Sprite(Make("Wave1", water.transform));
        Sprite(Make("Wave2", water.transform, 0, 0.5f));

        // Camera and the backgrounds that it carries.
        GameObject camera = Make("Main Camera", null, -20, 0.3916386f);
        With<Camera>(camera);
        With<UpdateCamera>(camera).player = player;
        var env = With<EnvController>(camera);
        GameObject smoke = Make("ScreenSmoke", camera.transform, 0, 0);
        Sprite(smoke);
        With<ScrollBackground>(smoke).speedFactor = 0.05f;
        GameObject transition = Make("TransitionPlane", camera.transform);
        // Alpha 1 makes the transition plane fully opaque black from the first frame.
        Sprite(transition).color = new Color(0, 0, 0, 1);
        GameObject environment = Make("Environment", camera.transform);
        GameObject mid = Make("BackgroundMid", environment.transform);
        Sprite(mid);
        With<ScrollBackground>(mid).speedFactor = 0.01f;
        GameObject background = Make("Background", environment.transform);
        Sprite(background);
        With<SpriteColorUpdate>(background);
        env.layer1 = Make("Layer1", environment.transform).transform;
        env.layer2 = Make("Layer2", environment.transform).transform;
        env.layer3 = Make("Layer3", environment.transform).transform;
        // Depths 5, 10 and 15 order the three layers, each one farther than the last.
        env.layer1.localPosition = new Vector3(0, 0, 5);
        env.layer2.localPosition = new Vector3(0, 0, 10);
        env.layer3.localPosition = new Vector3(0, 0, 15);
        data.quality.screenSmoke = smoke;
        data.quality.layer1Env = env.layer1.gameObject;
        data.quality.layer2Env = env.layer2.gameObject;
        data.quality.waterGrad1 = Make("WaterGrad1", null, 0, -4);
        data.quality.waterGrad2 = Make("WaterGrad2", null, 0, -5);
        With<FollowToCameraX>(data.quality.waterGrad1);
        With<FollowToCameraX>(data.quality.waterGrad2);

        Make("EventSystem");
        Make("PlatformContainer");
        Audio(Make("AmbientMusic"), 30f, true);
        GameObject fps = Make("Fps");
        With<GUIText>(fps);
        With<Fps>(fps);

        // The ground: the menu ground, and the platforms the generator starts from.
        GameObject menuGround = Object.Instantiate(data.mainMenuObjects, new Vector3(-20, 0, 0), Quaternion.identity);
        generator.oldPlateSegment = menuGround.GetComponent<MainMenuObjects>().lastSegment;
        generator.platform = Object.Instantiate(data.plateSegment, new Vector3(-28, 0, 0), Quaternion.identity);
        generator.skyPlatform = Object.Instantiate(data.platformSky[0], new Vector3(-28, 12, 0), Quaternion.identity);

        BuildCanvas(menu, controller, scores);
    }

    static void BuildPrefabs(Data data)
    {
        data.bat = Prefab("Bat");
        Sprite(data.bat);
        With<Bat>(data.bat).sprites = Sprites(10);
        data.batsContainer = Prefab("BatsContainer");
        With<BatsContainer>(data.batsContainer);
        Audio(data.batsContainer, 3f, true);

        data.ragdoll = Prefab("Ragdoll");
        // The ragdoll root and every part are on layer 9, so Saw's layer-8 check on the root never
        // fires for it.
        data.ragdoll.layer = RagdollLayer;
        var ragdoll = With<Ragdoll>(data.ragdoll);
        // One dynamic body is made for each public GameObject field of Ragdoll. Adding such a
        // field to Ragdoll therefore adds a part here. All parts start at the root with a 0.3 x
        // 0.5 box.
        foreach (var field in typeof(Ragdoll).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            GameObject part = Make(field.Name, data.ragdoll.transform, 0, 0, RagdollLayer);
            Body(part, false);
            Box(part, 0.3f, 0.5f, 0, 0);
            // Only these five parts get a hinge joint, and no connected body is set on it here.
            if (new[] { "shoulderL", "shoulderR", "thighL", "thighR", "head" }.Contains(field.Name)) With<HingeJoint2D>(part);
            field.SetValue(ragdoll, part);
        }
        data.waterSplash = Splash("WaterSplash");
        data.bloodSplash = Splash("BloodSplash");

        data.mainMenuObjects = Prefab("MainMenuObjects");
        var menuObjects = With<MainMenuObjects>(data.mainMenuObjects);
        for (int i = 0; i < 4; i++)
        {
            GameObject segment = Make("Segment" + i, data.mainMenuObjects.transform, i * 8, 0, GroundLayer);
            With<PlateSegment>(segment).length = 8;
            Body(segment, true);
            Box(segment, 8, 2, 4, -1);
            // This is reassigned on each pass, so after the loop it holds Segment3, the rightmost
            // segment, at local x 24.
            menuObjects.lastSegment = segment;
        }

        data.plateSegment = Platform("PlateSegment", 8, 0);
        data.plateSegmentBorderL = Prefabs(4, i => Prefab("BorderL" + i));
        data.platformSmall = Prefabs(4, i => Platform("PlatformSmall" + i, 8, 0));
        data.platformLarge = Prefabs(4, i => Platform("PlatformLarge" + i, 16, 1));
        data.platformCracked = Prefabs(4, i => Platform("PlatformCracked" + i, 16, 2));
        data.platformSky = Prefabs(4, i => Platform("PlatformSky" + i, 8, 3, true));
        data.grassLine = Prefabs(2, i => Prefab("GrassLine" + i));
        data.grassBundle = Prefabs(3, i => Prefab("GrassBundle" + i));
        data.grassBundleSideL = Prefab("GrassBundleSideL");

        data.stone = Prefab("Stone");
        data.stone.layer = GroundLayer;
        // The stone has a solid box on GroundLayer, so the ground mask sees it. Thorns and saw use
        // trigger boxes, which report OnTriggerEnter2D instead of blocking.
        Box(data.stone, 1, 1, 0, 0.5f);
        data.thorns = Prefab("Thorns");
        With<Thorns>(data.thorns);
        Box(data.thorns, 1.5f, 0.8f, 0, 0.4f, true);
        data.saw = Prefab("Saw");
        With<Saw>(data.saw);
        Box(data.saw, 1.5f, 1.5f, 0, 0.75f, true);

        data.feather = Prefab("Feather");
        var feather = With<Feather>(data.feather);
        feather.feather = Sprite(Make("FeatherSprite", data.feather.transform));
        feather.backlight = Sprite(Make("Backlight", data.feather.transform));
        feather.sound = new[] { new AudioClip { length = 0.3f }, new AudioClip { length = 0.4f } };
        Body(data.feather, true);
        Box(data.feather, 0.6f, 0.6f, 0, 0, true);
        // This AudioSource gets no clip. The feather's clips sit in its sound array instead.
        With<AudioSource>(data.feather);

        data.envElement = Sprites(8);
        data.footstepGrassRun = new AudioClip { length = 0.4f };
        data.jump = new AudioClip { length = 0.3f };
        data.stoneImpact = new AudioClip { length = 0.5f };
        data.waterBubbles = new AudioClip { length = 1f };
    }

    static void BuildCanvas(GameMenu menu, GameController controller, MainScreenScores scores)
    {
        Transform canvas = UI("Canvas", null).transform;
        With<Canvas>(canvas.gameObject);

        // The player's name, shown on the menu screens and while it is typed; a tap opens the keyboard.
        menu.scoresPlayerNameLabel = Label("PlayerName", canvas);
        With<ContentSizeFitter>(menu.scoresPlayerNameLabel.gameObject);
        With<NameLabelUpdater>(menu.scoresPlayerNameLabel.gameObject);
        // The keyboard panel is built inactive, so it is activated before KeyboardShow runs.
        With<Button>(menu.scoresPlayerNameLabel.gameObject).onClick.AddListener(() => { menu.keyboardPanel.SetActive(true); menu.KeyboardShow(); });

        // Main screen.
        Transform main = Panel("MainScreen", canvas, true).transform;
        menu.mainScreen = main.gameObject;
        scores.bestScore = Label("Best", main);
        scores.lastScore = Label("Last", main);
        Transform settings = Panel("Settings", canvas, true).transform;
        menu.settingsPanel = settings.gameObject;
        // SetMenuState(-100) marks a game in progress. The Pause button further down acts only in
        // that state.
        Button("Play", main, () => { controller.StartGameUI(); menu.MainScreenHide(); menu.SetMenuState(-100); });
        // Screens made by Panel here start inactive, so each handler activates its target before
        // showing it and hides the main screen.
        Button("Scores", main, () => { menu.scoresScreen.SetActive(true); menu.MainScreenHide(); menu.ScoresShow(); });
        Button("SettingsButton", main, () => { menu.settingsPanel.SetActive(true); menu.SettingsShowHide(); });
        Button("Exit", main, () => { menu.exitScreen.SetActive(true); menu.MainScreenHide(); menu.ExitScreenShow(); });
        Button("Facebook", main, menu.ShareFacebook);
        Button("Twitter", main, menu.ShareTwitter);
        With<VkHider>(Button("Vk", main, menu.ShareVk).gameObject);

        // Settings: each on/off pair swaps as it changes the setting.
        menu.btnGfxOn = Button("GraphicsOn", settings, () => { menu.ChangeSettingGfx(false); Swap(menu.btnGfxOn, menu.btnGfxOff); }, false).gameObject;
        menu.btnGfxOff = Button("GraphicsOff", settings, () => { menu.ChangeSettingGfx(true); Swap(menu.btnGfxOff, menu.btnGfxOn); }, false).gameObject;
        menu.btnSoundOn = Button("SoundOn", settings, () => { menu.ChangeSettingSound(false); Swap(menu.btnSoundOn, menu.btnSoundOff); }, false).gameObject;
        menu.btnSoundOff = Button("SoundOff", settings, () => { menu.ChangeSettingSound(true); Swap(menu.btnSoundOff, menu.btnSoundOn); }, false).gameObject;

        // Scores screen with its leaderboard.
        Transform scoresScreen = Panel("ScoresScreen", canvas, false).transform;
        menu.scoresScreen = scoresScreen.gameObject;
        Transform stripes = UI("Stripes", scoresScreen).transform;
        With<Image>(UI("Line", stripes).gameObject);
        // GetChild(0) is the Line just made, the only child of Stripes, so the Duplicator goes on
        // the Line.
        With<Duplicator>(stripes.GetChild(0).gameObject);
        With<ScoreLabelUpdater>(Label("Best", scoresScreen).gameObject);
        Button("Back", scoresScreen, () => { menu.mainScreen.SetActive(true); menu.ScoresHide(); menu.MainScreenShow(); });
        Button("Today", scoresScreen, () => menu.GetScoresDataUI("today"));
        Button("Month", scoresScreen, () => menu.GetScoresDataUI("month"));
        Button("AllTime", scoresScreen, () => menu.GetScoresDataUI("alltime"));
        menu.btnSend = Button("Send", scoresScreen, menu.PostScoresDataUI);
        // Send starts disabled.
        menu.btnSend.interactable = false;
        Transform scroll = UI("Scroll", scoresScreen).transform;
        With<ScrollRect>(scroll.gameObject);
        menu.leaderboard = UI("Leaderboard", scroll);
        Label("Info", scroll);
        // There are 100 rows ready in advance, each with a Name then a Score label in that child
        // order. The leaderboard server returns at most 100 lines too.
        for (int i = 0; i < 100; i++)
        {
            Transform row = UI("Row" + i, menu.leaderboard.transform).transform;
            Label("Name", row);
            Label("Score", row);
        }

        // Exit screen.
        Transform exit = Panel("ExitScreen", canvas, false).transform;
        menu.exitScreen = exit.gameObject;
        Label("Question", exit, "Exit the game?");
        Button("Yes", exit, menu.QuitGame);
        Button("No", exit, () => { menu.mainScreen.SetActive(true); menu.ExitScreenHide(); menu.MainScreenShow(); });

        // Upload window: child 0 holds the message, a spinner and the OK button.
        menu.uploadConfirmWindow = Panel("UploadConfirm", canvas, true, false);
        Transform window = UI("Window", menu.uploadConfirmWindow.transform).transform;
        Label("Message", window);
        UI("Spinner", window);
        Button("OK", window, menu.UploadConfirmHide);

        // Name confirm panel and the on-screen keyboard.
        Transform confirm = Panel("NameConfirm", canvas, false).transform;
        menu.nameConfirmPanel = confirm.gameObject;
        Label("Question", confirm, "Enter your name");
        Button("OK", confirm, () => { menu.SaveName(); menu.KeyboardHide(); });
        Transform keys = Panel("Keyboard", canvas, false).transform;
        menu.keyboardPanel = keys.gameObject;
        var keyboard = With<Keyboard>(keys.gameObject);
        // foreach declares a new symbol on each pass, so every key's lambda keeps its own
        // character: the Q key types "Q".
        foreach (char symbol in "QWERTYUIOPASDFGHJKLZXCVBNM0123456789")
            Button(symbol.ToString(), keys, () => keyboard.PrintSymbol(symbol.ToString()));
        // Backspace is not a Button. A PointerDownTracker that holds the keyboard is attached to
        // it instead.
        With<PointerDownTracker>(UI("Backspace", keys).gameObject).keyboard = keyboard;
        Button("OK", keys, () => { menu.SaveName(); menu.KeyboardHide(); });
        GameObject caret = UI("Caret", keys);
        With<Image>(caret);
        With<TextCaret>(caret);

        // In game: the distance with its pause button, the wings bar, the pause menu and its exit question.
        controller.distanceText = Label("Distance", canvas);
        Button("Pause", controller.distanceText.transform, () =>
        {
            // Returns at once unless menuState is -100, the value that Play and Resume set, so
            // Pause cannot open over the menus.
            if (menu.menuState != -100) return;
            Globals.controller.PauseGame(true);
            Globals.gameMenuScreen.SetActive(true);
            menu.IngameMenuShow();
        });
        GameObject bar = UI("WingsBar", canvas);
        var wingsBar = With<WingsBar>(bar);
        // The bar's Image and Outline go on the same object as the RectTransform that WingsBar
        // holds.
        wingsBar.bar = UI("Bar", bar.transform).GetComponent<RectTransform>();
        wingsBar.barImg = With<Image>(wingsBar.bar.gameObject);
        wingsBar.barOutline = With<Outline>(wingsBar.bar.gameObject);
        Transform inGame = UI("InGameScreen", canvas).transform;
        menu.ingameMenu = Panel("IngameMenu", inGame, true, false);
        controller.menuDistanceText = Label("Score", menu.ingameMenu.transform);
        Button("Resume", menu.ingameMenu.transform, () => { Globals.controller.PauseGame(false); menu.IngameMenuHide(); menu.SetMenuState(-100); });
        Button("ExitToMenu", menu.ingameMenu.transform, () => { menu.IngameMenuHide(); menu.ExitMainMenuShow(); });
        menu.exitMainMenu = Panel("ExitMainMenu", inGame, true, false);
        Label("Question", menu.exitMainMenu.transform, "Exit to the menu?");
        // The question is hidden before EndGameUI runs.
        Button("Yes", menu.exitMainMenu.transform, () => { menu.ExitMainMenuHide(); controller.EndGameUI(); });
        Button("No", menu.exitMainMenu.transform, () => { menu.ExitMainMenuHide(); menu.IngameMenuShow(); });
    }

    /// <summary>
    /// Each handler passes its own button as hide and its partner as show, so every click flips
    /// which button of the pair is visible.
    /// </summary>
    static void Swap(GameObject hide, GameObject show)
    {
        hide.SetActive(false);
        show.SetActive(true);
    }
}
