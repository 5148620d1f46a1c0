/*
 * Drives the game's menu UI: each panel is shown or hidden by setting a pair of "show"/"hide"
 * Animator bools, and the screen-level Show methods record the current screen in menuState. Update
 * reads menuState to route the Escape key between gameplay, pause and menu screens, copies
 * on-screen keyboard input into the player name label, and closes the settings panel whenever
 * menuState changes. Leaderboard downloads and score uploads run as WWW coroutines, and each
 * starts only when Globals.regHash2 matches an MD5 digest. Their results fill a 100-row
 * leaderboard hierarchy or the upload window. Settings, player name, best score and a combined
 * digest are persisted through PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class GameMenu : MonoBehaviour {

    public GameObject mainScreen;
    public GameObject settingsPanel;
    public GameObject scoresScreen;
    public GameObject exitScreen;
    public GameObject uploadConfirmWindow;
    public GameObject keyboardPanel;
    public GameObject leaderboard;
    public GameObject ingameMenu;
    public GameObject exitMainMenu;
    public GameObject nameConfirmPanel;
    public Text scoresPlayerNameLabel;
    public GameObject btnGfxOn;
    public GameObject btnGfxOff;
    public GameObject btnSoundOn;
    public GameObject btnSoundOff;
    public Button btnSend;

     private int leaderboardState = 0;   /// <summary>
   /// 0 - lock, 1 - today, 2 - month, 3 - all time
   /// </summary>

     private bool isKeyboard;

     /// <summary>
     /// Earliest realtimeSinceStartup value at which the next Escape press is accepted, so one
     /// press cannot trigger two screen transitions.
     /// </summary>
     private float escTimer = 0f;

     public int menuState;  /// <summary>
   /// 21 - name confirm keyboard, 9991 - ingameMenu, 999 - pause, 2 - exitScreen, 1 - scoresScreen, 0 - mainScreen, -100 - game
   /// </summary>
   public int oldMenuState;

    /// <summary>
    /// Start opens on the main screen, which also sets menuState to 0.
    /// </summary>
    public virtual void Start () {
        MainScreenShow();
    }

    public virtual void Update () {

        // While the keyboard is open, Keyboard.keyboardString is copied every frame into
        // playerNameChange and the label. If the label's right offset has grown past 315, the
        // string is first cut to the label text minus its last character. For example, an
        // overflowing "ABCDEFGH" becomes "ABCDEFG", which caps the name at what fits on screen.
        if(isKeyboard) {
            if(scoresPlayerNameLabel.GetComponent<RectTransform>().offsetMax.x > 315)
                Keyboard.keyboardString = scoresPlayerNameLabel.text.Substring(0, scoresPlayerNameLabel.text.Length - 1);
            Globals.playerNameChange = Keyboard.keyboardString;
                scoresPlayerNameLabel.text = Globals.playerNameChange;
        }

        // Uses realtimeSinceStartup, which is unaffected by Time.timeScale, so the 0.5 s debounce
        // still works while the game is paused. For example, a press at 10.0 s blocks further
        // presses until 10.5 s.
        if(Input.GetKeyDown(KeyCode.Escape) && Time.realtimeSinceStartup > escTimer)
        {
            escTimer = Time.realtimeSinceStartup + 0.5f;

            // During play, Escape cycles game (-100) to pause menu (999) and back. From the
            // exit-to-main-menu prompt (9991), it returns to the pause menu.
            if (Globals.gameState == State.game || Globals.gameState == State.paused)
            {
                if (menuState == -100)
                {
                    Globals.controller.PauseGame(true);
                    Globals.gameMenuScreen.SetActive(true);
                    IngameMenuShow();
                }
                else if (menuState == 999)
                {
                    Globals.controller.PauseGame(false);
                    IngameMenuHide();
                    // IngameMenuHide leaves menuState unchanged, so it is set back to the gameplay
                    // value here.
                    menuState = -100;
                }
                else if (menuState == 9991)
                {
                    Globals.gameMenuScreen.SetActive(true);
                    ExitMainMenuHide();
                    IngameMenuShow();
                }
                
            }

            // In the menus, the keyboard takes priority: if its panel is active, Escape only
            // closes it. Otherwise Escape toggles main screen and exit screen, or goes from scores
            // back to the main screen.
            if (Globals.gameState == State.menu)
            {
                if (keyboardPanel.activeSelf == false) 
                {
                    if (menuState == 0)
                    {
                        // Each target panel is activated before its Show call so its Animator can
                        // run the transition. Hide is called before Show so that Show's menuState
                        // assignment is the final one.
                        exitScreen.SetActive(true);
                        MainScreenHide();
                        ExitScreenShow();
                    }
                    else if (menuState == 2)
                    {
                        mainScreen.SetActive(true);
                        ExitScreenHide();
                        MainScreenShow();
                    }
                    else if (menuState == 1)
                    {
                        mainScreen.SetActive(true);
                        ScoresHide();
                        MainScreenShow();
                    }
                }
                else
                {
                    KeyboardHide();
                    
                    // Escape from the name-confirm keyboard discards the edit by restoring the
                    // saved name, then returns to the scores screen, whose Show sets menuState to
                    // 1.
                    if(menuState == 21) {
                        scoresScreen.SetActive (true);

                        Globals.playerNameChange = Globals.playerName;
                        scoresPlayerNameLabel.text = Globals.playerName;
                        NameConfirmHide();
                        ScoresShow();
                    }
                }
            }

        }

        // Any change of menuState, from any of the Show methods or SetMenuState, closes the
        // settings panel once. oldMenuState then holds the value that was handled.
        if(menuState != oldMenuState)
        {
            oldMenuState = menuState;
            settingsPanel.SetActive(true);
            SettingsHide();
        }
    }

    public virtual void SetMenuState (int state) {
        menuState = state;
    }

    /// <summary>
    /// Flips the current "show" bool and keeps "hide" as its opposite, so the two Animator
    /// parameters never agree.
    /// </summary>
    public virtual void SettingsShowHide () {
        bool show = !settingsPanel.GetComponent<Animator>().GetBool("show");

        settingsPanel.GetComponent<Animator>().SetBool("show", show);
        settingsPanel.GetComponent<Animator>().SetBool("hide", !show);
    }

    public virtual void SettingsShow () {
        settingsPanel.GetComponent<Animator>().SetBool("show", true);
        settingsPanel.GetComponent<Animator>().SetBool("hide", false);
    }

    public virtual void SettingsHide () {
        // Only acts when the panel is currently shown. Update calls this on every menuState
        // change, so an already hidden panel is not pushed into its hide transition again.
        if(settingsPanel.GetComponent<Animator>().GetBool("show")) {
            settingsPanel.GetComponent<Animator>().SetBool("show", false);
            settingsPanel.GetComponent<Animator>().SetBool("hide", true);
        }
    }

    public virtual void ScoresShow () {
        scoresScreen.GetComponent<Animator>().SetBool("show", true);
        scoresScreen.GetComponent<Animator>().SetBool("hide", false);

        // Opening scores enables the send button only when the best score is positive and above
        // the last uploaded one. This method never disables it; SendScore does.
        menuState = 1;

        if(Globals.bestScore > Globals.lastSendedScore && Globals.bestScore > 0)
            btnSend.interactable = true;
    }

    public virtual void ScoresHide () {
        scoresScreen.GetComponent<Animator>().SetBool("show", false);
        scoresScreen.GetComponent<Animator>().SetBool("hide", true);
    }

    public virtual void MainScreenShow () {
        mainScreen.GetComponent<Animator>().SetBool("show", true);
        mainScreen.GetComponent<Animator>().SetBool("hide", false);

        menuState = 0;
    }

    public virtual void MainScreenHide () {
        mainScreen.GetComponent<Animator>().SetBool("show", false);
        mainScreen.GetComponent<Animator>().SetBool("hide", true);
    }

    public virtual void ExitScreenShow () {
        exitScreen.GetComponent<Animator>().SetBool("show", true);
        exitScreen.GetComponent<Animator>().SetBool("hide", false);

        menuState = 2;
    }

    public virtual void ExitScreenHide () {
        exitScreen.GetComponent<Animator>().SetBool("show", false);
        exitScreen.GetComponent<Animator>().SetBool("hide", true);
    }

    public virtual void IngameMenuShow () {
        ingameMenu.GetComponent<Animator>().SetBool("show", true);
        ingameMenu.GetComponent<Animator>().SetBool("hide", false);

        menuState = 999;
    }

    public virtual void IngameMenuHide () {
        ingameMenu.GetComponent<Animator>().SetBool("show", false);
        ingameMenu.GetComponent<Animator>().SetBool("hide", true);
    }

    public virtual void NameConfirmShow () {
        nameConfirmPanel.GetComponent<Animator>().SetBool("show", true);
        nameConfirmPanel.GetComponent<Animator>().SetBool("hide", false);

        menuState = 21;
    }

    /// <summary>
    /// Guarded by the "show" bool, so calling it on a hidden panel changes nothing.
    /// </summary>
    public virtual void NameConfirmHide () {
        if(nameConfirmPanel.GetComponent<Animator>().GetBool("show")) {
            nameConfirmPanel.GetComponent<Animator>().SetBool("show", false);
            nameConfirmPanel.GetComponent<Animator>().SetBool("hide", true);
        }
    }

    /// <summary>
    /// Reports the Animator's "show" flag, not GameObject.activeSelf, so a panel still active
    /// during its hide animation reads as inactive.
    /// </summary>
    public virtual bool NameConfirmIsActive () {
        bool isActive = false;

        if(nameConfirmPanel.GetComponent<Animator>().GetBool("show"))
            isActive = true;

        return isActive;
    }

    public virtual void ExitMainMenuShow () {
        exitMainMenu.GetComponent<Animator>().SetBool("show", true);
        exitMainMenu.GetComponent<Animator>().SetBool("hide", false);

        menuState = 9991;
    }

    public virtual void ExitMainMenuHide () {
        exitMainMenu.GetComponent<Animator>().SetBool("show", false);
        exitMainMenu.GetComponent<Animator>().SetBool("hide", true);
    }

    public virtual void UploadConfirmShow () {
        uploadConfirmWindow.GetComponent<Animator>().SetBool("show", true);
        uploadConfirmWindow.GetComponent<Animator>().SetBool("hide", false);
    }

    /// <summary>
    /// Closing the upload window reloads the leaderboard tab recorded in leaderboardState (1 today,
    /// 2 month, 3 all time). StopAllCoroutines first stops any running fetch or upload on this
    /// component. With state 0, nothing is loaded.
    /// </summary>
    public virtual void UploadConfirmHide () {
        uploadConfirmWindow.GetComponent<Animator>().SetBool("show", false);
        uploadConfirmWindow.GetComponent<Animator>().SetBool("hide", true);

        if(Globals.regHash2.Equals(MD5.MD5Sum("REG_CHECK_SALT_PLACEHOLDER"))) {

            StopAllCoroutines();
                if(leaderboardState == 1) StartCoroutine(GetScoresData("today"));
                if(leaderboardState == 2) StartCoroutine(GetScoresData("month"));
                if(leaderboardState == 3) StartCoroutine(GetScoresData("alltime"));
        } else {
            ClearLeaderboard();
            LeaderboardInfo(Lang.strConnectionFailed, 1);
        }
    }

    /// <summary>
    /// The type value picks the text colour and which of two sibling children under the window's
    /// first child is visible. Type 0 shows child 1 in green. Type 1 shows child 2 in green. Type 2
    /// shows child 2 in orange. Any other type keeps white text and leaves the children as they
    /// are.
    /// </summary>
    public virtual void UploadConfirmMessage (string str, int type) {

        Color uploadColor = new Color(1f, 1f, 1f, 0.8f);
        Color leaderboardColor = new Color(0.4f, 0.95f, 0.36f, 0.6f);

        if(type == 0) {
            uploadColor = new Color(0.4f, 0.95f, 0.36f, 0.6f);
            uploadConfirmWindow.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            uploadConfirmWindow.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        }

        if(type == 1) {
            uploadColor = new Color(0.4f, 0.95f, 0.36f, 0.6f);
            uploadConfirmWindow.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            uploadConfirmWindow.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        }

        if(type == 2) {
            uploadColor = new Color(1f, 0.39f, 0f, 0.7f);
            leaderboardColor = new Color(1f, 0.2f, 0f, 0.7f);
            uploadConfirmWindow.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            uploadConfirmWindow.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        }

        uploadConfirmWindow.transform.GetChild(0).GetChild(0).GetComponent<Text>().color = uploadColor;
        uploadConfirmWindow.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = str;
    }

    public virtual void QuitGame () {
        Application.Quit ();
    }

    public virtual void KeyboardShowHide () {
        bool show = !keyboardPanel.GetComponent<Animator>().GetBool("show");

        keyboardPanel.GetComponent<Animator>().SetBool("show", show);
        keyboardPanel.GetComponent<Animator>().SetBool("hide", !show);
    }

    /// <summary>
    /// Seeds the keyboard buffer with the saved name and sets isKeyboard, which starts Update's
    /// per-frame copy into the label.
    /// </summary>
    public virtual void KeyboardShow () {
        keyboardPanel.GetComponent<Animator>().SetBool("show", true);
        keyboardPanel.GetComponent<Animator>().SetBool("hide", false);

        Keyboard.keyboardString = Globals.playerName;

        isKeyboard = true;
    }

    public virtual void KeyboardHide () {
        // Only an active keyboard whose "show" bool is set gets hidden. isKeyboard is cleared only
        // on that path, which stops Update's name copying.
        if(keyboardPanel.activeSelf)
        if(keyboardPanel.GetComponent<Animator>().GetBool("show")) {
            keyboardPanel.GetComponent<Animator>().SetBool("show", false);
            keyboardPanel.GetComponent<Animator>().SetBool("hide", true);

            isKeyboard = false;
        }
    }

    /// <summary>
    /// Stores the toggle as an integer, switches the listed decorative scene objects on or off, and
    /// persists both settings.
    /// </summary>
    public virtual void ChangeSettingGfx (bool state) {
        Globals.graphics = Sys.BoolToInt(state);

        Globals.data.quality.screenSmoke.SetActive(state);

        Globals.data.quality.layer1Env.SetActive(state);
        Globals.data.quality.layer2Env.SetActive(state);

        Globals.data.quality.waterGrad1.SetActive(state);
        Globals.data.quality.waterGrad2.SetActive(state);

        SaveParameters();
    }

    public virtual void ChangeSettingSound (bool state) {
        Globals.sound = Sys.BoolToInt(state);
        // The stored integer is used directly as the global listener volume, and
        // ChangeSettingButtonsState treats 1 as on.
        AudioListener.volume = Globals.sound;
        SaveParameters();
    }

    /// <summary>
    /// Only activates the button that matches each stored setting and never deactivates the other
    /// one, so the opposite buttons are expected to start inactive.
    /// </summary>
    public virtual void ChangeSettingButtonsState () {
        if(Globals.graphics == 1)
            btnGfxOn.SetActive(true);
        else
            btnGfxOff.SetActive(true);

        if(Globals.sound == 1)
            btnSoundOn.SetActive(true);
        else
            btnSoundOff.SetActive(true);
    }

    public virtual void GetScoresDataUI (string period) {

        if(Globals.regHash2.Equals(MD5.MD5Sum("REG_CHECK_SALT_PLACEHOLDER")))
        {

        // A fetch starts only when the requested period differs from the tab already loaded, so
        // repeated taps on the same tab do nothing. A failed fetch resets leaderboardState to 0,
        // which lets the same tab be retried.
        if((period.Equals("alltime") && leaderboardState != 3) || (period.Equals("month") && leaderboardState != 2) || (period.Equals("today") && leaderboardState != 1)){

            // StopAllCoroutines also stops a running PostScoresData, not only an earlier
            // leaderboard fetch.
            StopAllCoroutines();
                StartCoroutine(GetScoresData(period));

                if(period.Equals("alltime")) leaderboardState = 3;
                if(period.Equals("month")) leaderboardState = 2;
                if(period.Equals("today")) leaderboardState = 1;
        }

        } else
        {
            ClearLeaderboard();
            LeaderboardInfo(Lang.strConnectionFailed, 1);
        }
    }

    /// <summary>
    /// Waits 1, 2 or 3 seconds of scaled time for "today", "month" or "alltime", then writes the
    /// period text into the first leaderboard row's name field. Any other period is written without
    /// waiting.
    /// </summary>
    public virtual IEnumerator CorTest (string period) {

        bool isErrorOcurred = false;
        float timer = Time.time;

        if(period.Equals("alltime")) timer = timer + 3f;
        if(period.Equals("month")) timer = timer + 2f;
        if(period.Equals("today")) timer = timer + 1f;
        
        while(Time.time < timer)
            yield return null;

        leaderboard.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = period;
        
    }

    public virtual IEnumerator GetScoresData (string period) {
        string highscoreUrl = "http://velvavan.example/showuserstats.php";
        WWW hs_get = new WWW (highscoreUrl + "?game=apocrunner"+"&show=game"+period);

        string data = null;

        // The rows are cleared and a loading message is shown before yielding, so the old list is
        // not visible while the request is pending.
        ClearLeaderboard();
        LeaderboardInfo(Lang.strLoading, 0);

        yield return hs_get;

        if(!string.IsNullOrEmpty(hs_get.error)) {
            LeaderboardInfo(Lang.strConnectionFailed, 1);
            leaderboardState = 0;
        } else {
                         
                         data = hs_get.text;

                        // A valid reply starts with "true01". Those 6 characters are stripped,
                        // each '#' becomes two spaces, and the rest is split into lines of the
                        // form name<TAB>score.
                        if(data.StartsWith("true01", StringComparison.Ordinal)) {
                            data = data.Substring(6);
                            data = data.Replace ("#", "  ");

                            string[] playerLines = null;
                             playerLines = data.Split(new char[] {'\n'});

                             // All 100 rows are always written. A row with no matching line, or
                             // whose line has no tab, gets empty strings, so entries from an
                             // earlier list do not remain.
                             for(int i = 0; i < 100; i++) {
                                string nameLine = string.Empty;
                                string scoreLine = string.Empty;

                                // Worked example: the line "1.Bob\t500" at i = 0 yields the name "
                                // 1.    Bob" (three leading spaces, then four spaces after the
                                // first '.') and the score "500". Row index 99 gets no leading
                                // spaces. If the name has no '.', IndexOf returns -1 and the four
                                // spaces go at position 0.
                                if(i < playerLines.Length && playerLines[i].Contains("\t")) {
                                    nameLine = playerLines[i].Remove(playerLines[i].IndexOf("\t"));

                                    if(i < 99)
                                    nameLine = nameLine.Insert(0, "   ");

                                    nameLine = nameLine.Insert(nameLine.IndexOf(".") + 1, "    ");

                                    scoreLine = playerLines[i].Substring(playerLines[i].IndexOf("\t") + 1);
                                }
                                
                                 // Assumes the leaderboard object has at least 100 children, each
                                 // with two Text children for name and score.
                                 leaderboard.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = nameLine;
                                 leaderboard.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = scoreLine;
                             }

                             
                             // An empty info string removes the loading message once the rows are
                             // filled.
                             LeaderboardInfo(string.Empty, 0);

                         } else {
                            LeaderboardInfo(Lang.strConnectionFailed, 1);
                            leaderboardState = 0;
                         }
                     
        }
        
    }

     /// <summary>
     /// Halts the parent ScrollRect's inertia, then blanks the name and score texts of the first
     /// 100 rows.
     /// </summary>
     public virtual void ClearLeaderboard () {
        leaderboard.transform.parent.GetComponent<ScrollRect>().StopMovement();

        for(int i = 0; i < 100; i++) {
            leaderboard.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = string.Empty;
            leaderboard.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = string.Empty;
        }
     }

    /// <summary>
    /// The status line is the second child of the leaderboard's parent. Type 1 shows it in orange,
    /// and any other type shows it in green.
    /// </summary>
    public virtual void LeaderboardInfo (string str, int type) {
        Color leaderboardColor = new Color(0.4f, 0.95f, 0.36f, 0.6f);

        if(type == 1) leaderboardColor = new Color(1f, 0.39f, 0f, 0.7f);

        leaderboard.transform.parent.GetChild(1).GetComponent<Text>().color = leaderboardColor;
        leaderboard.transform.parent.GetChild(1).GetComponent<Text>().text = str;

    }

    public virtual void PostScoresDataUI () {

        // If the stored score digest no longer matches the MD5 of bestScore plus the salt,
        // regHash2 is overwritten and a different digest is saved under "SystemHash2". The
        // regHash2 comparisons that gate uploads and leaderboard fetches then no longer match it.
        if(!Globals.scoreHash.Equals(MD5.MD5Sum(Globals.bestScore.ToString()+"SCORE_SALT_PLACEHOLDER"))) {
            Globals.regHash2 = "wqdqwdq";
            PlayerPrefs.SetString("SystemHash2", MD5.MD5Sum("REG_CHECK_SALT_INVALID_PLACEHOLDER"));
        }

        // Before a player has ever confirmed a name, an upload request instead opens the name
        // confirmation panel with the keyboard. SaveName later continues the upload.
        if (Globals.nameChanged == 0) {

            nameConfirmPanel.SetActive (true);
            
            ScoresHide();
            NameConfirmShow ();

            keyboardPanel.SetActive(true);
            KeyboardShow();

        } else if(Globals.regHash2.Equals(MD5.MD5Sum("REG_CHECK_SALT_PLACEHOLDER")))
             StartCoroutine(PostScoresData()); else
             ShowPostError ();
    }

    public virtual IEnumerator PostScoresData () {
        string addScoreUrl = "http://velvavan.example/adduserstats.php";
        // The request carries an MD5 of player name, best score, a secret and the version, in that
        // order, so the values in the query must be exactly the ones hashed. Only the name is
        // URL-escaped.
        string hash = MD5.MD5Sum(string.Empty+Globals.playerName+Globals.bestScore+"POST_SECRET_PLACEHOLDER"+Globals.version);
        string highscore_url = addScoreUrl+ "?game=apocrunner"+"&name="+WWW.EscapeURL(Globals.playerName)+"&score="+Globals.bestScore+"&ver="+Globals.version+"&hash="+hash;
        WWW hs_post = new WWW(highscore_url);
        string data = null;

        UploadConfirmShow();
        UploadConfirmMessage(Lang.strUploading, 0);

        yield return hs_post;

        if (!string.IsNullOrEmpty(hs_post.error)) {
              UploadConfirmMessage(Lang.strUploadFailed, 2);
            } else {
                 
                         data = hs_post.text;

                        // Only a reply starting with "true01" counts as success. SendScore then
                        // records the score as uploaded; any other reply or a network error shows
                        // the failure message.
                        if(data.StartsWith("true01", StringComparison.Ordinal)) {
                            UploadConfirmMessage(Lang.strUploadComplete, 1);
                            SendScore();
                        } else {
                            UploadConfirmMessage(Lang.strUploadFailed, 2);
                        }
                     
             }
    }

    public virtual void SaveParameters () {

        PlayerPrefs.SetInt("SettingsSound", Globals.sound);
        PlayerPrefs.SetInt("SettingsGraphics", Globals.graphics);

    }

    /// <summary>
    /// Acts only on a new record. It refreshes scoreHash with the same formula that
    /// PostScoresDataUI checks, then persists the score and the combined SystemHash.
    /// </summary>
    public virtual void SaveScore () {

        if (Globals.score > Globals.bestScore) {
            Globals.bestScore = Globals.score;

            Globals.scoreHash = MD5.MD5Sum(string.Empty+Globals.bestScore+"SCORE_SALT_PLACEHOLDER");

            PlayerPrefs.SetInt ("PlayerBestScore", Globals.bestScore);
            // The SystemHash input is built in the same field order in SaveScore, SendScore and
            // SaveName. Whenever launch count, best score, last uploaded score or name change,
            // this digest is rewritten with them.
            PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString()+Globals.bestScore.ToString()+Globals.lastSendedScore.ToString()+Globals.playerName+"REG_SECRET_PLACEHOLDER"));
        }

    }

    public virtual void SendScore () {
        // Marking bestScore as uploaded makes ScoresShow's condition false until a higher score is
        // saved, and the send button is disabled right away.
        Globals.lastSendedScore = Globals.bestScore;

        PlayerPrefs.SetString("PlayerName", Globals.playerName);
        PlayerPrefs.SetInt ("PlayerLastSendedScore", Globals.lastSendedScore);
        PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString()+Globals.bestScore.ToString()+Globals.lastSendedScore.ToString()+Globals.playerName+"REG_SECRET_PLACEHOLDER"));
        btnSend.interactable = false;
    }

    public virtual void SaveName () {
        
        // A non-empty edited name is saved and marked as confirmed. If the confirmation panel is
        // active, this returns to the scores screen and continues the pending upload, or shows the
        // upload error.
        if(Globals.playerNameChange.Length > 0) {
            Globals.playerName = Globals.playerNameChange;

            PlayerPrefs.SetString("PlayerName", Globals.playerName);
            PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString()+Globals.bestScore.ToString()+Globals.lastSendedScore.ToString()+Globals.playerName+"REG_SECRET_PLACEHOLDER"));
            PlayerPrefs.SetInt("NameChanged", 1);

            if(nameConfirmPanel.activeSelf) {
                NameConfirmHide();

                scoresScreen.SetActive (true);
                ScoresShow();

                if(Globals.regHash2.Equals(MD5.MD5Sum("REG_CHECK_SALT_PLACEHOLDER")))
             StartCoroutine(PostScoresData()); else
             ShowPostError ();

            }
            
            // Setting nameChanged to 1 makes PostScoresDataUI skip the name prompt from then on.
            Globals.nameChanged = 1;

        } else {
            // An empty edit is rejected: the saved name is restored in both the buffer and the
            // label, and the scores screen is reopened without uploading.
            Globals.playerNameChange = Globals.playerName;
            scoresPlayerNameLabel.text = Globals.playerName;

            if(nameConfirmPanel.activeSelf) {
                NameConfirmHide();
                NameConfirmHide();
                scoresScreen.SetActive (true);
                ScoresShow();
            }
        }
    }

     /// <summary>
     /// Shows the upload window directly in its failure state (type 2), without making a request.
     /// </summary>
     public virtual void ShowPostError () {
        UploadConfirmShow();
        UploadConfirmMessage(Lang.strUploadFailed, 2);
    }

    public virtual void OpenURL (string url) {
         Application.OpenURL(url);
    }

    /// <summary>
    /// Starts the shared Sys coroutine for a Facebook post with the app id, link, title, caption
    /// and a message that includes the best score, formatted by Sys.NormalizeTextScore.
    /// </summary>
    public virtual void ShareFacebook () {
        string appId = "FACEBOOK_APP_ID_PLACEHOLDER";

        StartCoroutine(Sys.ShareFacebook(appId,	//идентификатор приложения
		                            "http://www.velvavan.example",	//ссылка на информацию о Вашей игре
		                            "Apocalypse Runner",	//заголовок публикации
		                            "VelvaVan.example",//краткое описание
		                            "I scored "+Sys.NormalizeTextScore(Globals.bestScore.ToString())+" points in the game 'Apocalypse Runner'! Can you beat my score?")//сообщение внутри пользовательского поста
		                           );
    }

    /// <summary>
    /// Opens Twitter's tweet-intent page in the browser, with text, link, related account and
    /// language each URL-escaped into the query.
    /// </summary>
    public virtual void ShareTwitter () {
        string friendlyURL = "http://twitter.com/intent/tweet";
		Application.OpenURL(friendlyURL+"?text="+WWW.EscapeURL("I scored "+Sys.NormalizeTextScore(Globals.bestScore.ToString())+" points in the game 'Apocalypse Runner'! Can you beat my score?")+"&url="+WWW.EscapeURL ("http://www.velvavan.example")+"&related="+WWW.EscapeURL ("@VelvaVan")+"&lang="+WWW.EscapeURL ("en"));
    }

    /// <summary>
    /// Same pattern as the Facebook share, passing the Russian-language message to Sys.ShareVk.
    /// </summary>
    public virtual void ShareVk () {
        StartCoroutine(Sys.ShareVk(	"http://www.velvavan.example",	//ссылка на информацию о Вашей игре
		                            "Apocalypse Runner",	//заголовок публикации
		                            "Я набрал "+Sys.NormalizeTextScore(Globals.bestScore.ToString())+" очков в игре 'Apocalypse Runner'! Кто сможет побить мой рекорд?")//сообщение внутри пользовательского поста
		                           );
    }
}
