/*
 * Gathers static helpers used across the game: score formatting, bool and int conversion, a random
 * sign, loading saved settings into Globals, and coroutines that open share pages.
 */
using UnityEngine;
using System;
using System.Collections;

public static class Sys
{
    public static string NormalizeTextScore(string score)
    {
        string result = string.Empty;
        // Takes three digits at a time from the right. For "1234567", i = 7 gives "567", i = 4
        // gives "234 567", and i = 1 gives "1 234 567". An empty string skips the loop and returns
        // "".
        for (int i = score.Length; i > 0; i -= 3)
        {
            int start = Math.Max(0, i - 3);
            result = score.Substring(start, i - start) + (result.Length > 0 ? " " + result : string.Empty);
        }
        return result;
    }

    public static int BoolToInt(bool value)
    {
        return value ? 1 : 0;
    }

    public static bool IntToBool(int value)
    {
        return value != 0;
    }

    public static int RandomSign()
    {
        // Random.value lies in 0 to 1; anything above 0.5 gives 1, and all else, including exactly
        // 0.5, gives -1.
        return UnityEngine.Random.value > 0.5f ? 1 : -1;
    }

    /// <summary>
    /// Each key falls back to its default when nothing has been saved under it.
    /// </summary>
    public static void LoadParameters()
    {
        Globals.sound = PlayerPrefs.GetInt("SettingsSound", Globals.defaultSound);
        Globals.graphics = PlayerPrefs.GetInt("SettingsGraphics", Globals.defaultGraphics);
        Globals.bestScore = PlayerPrefs.GetInt("PlayerBestScore", 0);
        Globals.playerName = PlayerPrefs.GetString("PlayerName", Globals.defaultPlayerName);
        Globals.lastSendedScore = PlayerPrefs.GetInt("PlayerLastSendedScore", 0);
        Globals.nameChanged = PlayerPrefs.GetInt("NameChanged", 0);
        Globals.regHash2 = PlayerPrefs.GetString("SystemHash2", MD5.MD5Sum("REG_CHECK_SALT_PLACEHOLDER"));
        // This must come after bestScore is loaded, since the hash is built from the loaded value.
        Globals.scoreHash = MD5.MD5Sum(string.Empty + Globals.bestScore + "SCORE_SALT_PLACEHOLDER");
    }

    public static IEnumerator ShareFacebook(string appId, string link, string name, string caption, string description)
    {
        Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=" + WWW.EscapeURL(appId) + "&link=" + WWW.EscapeURL(link) + "&name=" + WWW.EscapeURL(name) + "&caption=" + WWW.EscapeURL(caption) + "&description=" + WWW.EscapeURL(description));
        // The page opens on the coroutine's first step; the single yield then ends it one frame
        // later.
        yield return null;
    }

    public static IEnumerator ShareVk(string url, string title, string description)
    {
        Application.OpenURL("https://vk.com/share.php?url=" + WWW.EscapeURL(url) + "&title=" + WWW.EscapeURL(title) + "&description=" + WWW.EscapeURL(description));
        yield return null;
    }
}
