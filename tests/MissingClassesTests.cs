/*
 * xUnit tests for game helpers: score digit grouping, MD5 hex digests, keyboard backspace, and a
 * round trip in which values saved through the game menu are read back by a second launch on the
 * same preferences.
 */
using UnityEngine;
using Xunit;

public class MissingClassesTests
{
    [Fact]
    public void NormalizeTextScore_puts_digits_in_groups_of_three()
    {
        // Grouping counts from the right, so the leading group may hold one or two digits.
        Assert.Equal("1 234 567", Sys.NormalizeTextScore("1234567"));
        Assert.Equal("12 345", Sys.NormalizeTextScore("12345"));
        Assert.Equal("999", Sys.NormalizeTextScore("999"));
        Assert.Equal("0", Sys.NormalizeTextScore("0"));
    }

    [Fact]
    public void MD5Sum_is_the_lowercase_hex_md5_of_the_utf8_bytes()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.MD5Sum("abc"));
        Assert.Equal("feef0975aac3bd15d35f5279ae70d0ba", MD5.MD5Sum("Я"));
    }

    [Fact]
    public void PrintSymbol_backspace_on_an_empty_name_leaves_it_empty()
    {
        // keyboardString is static, so it is reset here; text left by another test would change
        // the result.
        Keyboard.keyboardString = "";
        var keyboard = new GameObject("Keyboard").AddComponent<Keyboard>();
        keyboard.PrintSymbol("backspace");
        Assert.Equal("", Keyboard.keyboardString);
        keyboard.PrintSymbol("A");
        keyboard.PrintSymbol("B");
        keyboard.PrintSymbol("backspace");
        Assert.Equal("A", Keyboard.keyboardString);
    }

    [Fact]
    public void What_GameMenu_saves_is_loaded_at_the_next_launch()
    {
        string prefs = Launch.NewPrefs();
        Launch.Start(prefs);
        Assert.Equal(1, Globals.sound);
        Assert.Equal("Player", Globals.playerName);
        Globals.score = 1234;
        Globals.gameMenu.SaveScore();
        string savedHash = Globals.scoreHash;
        Globals.gameMenu.ChangeSettingSound(false);
        Globals.gameMenu.ChangeSettingGfx(false);
        Globals.playerNameChange = "Ann";
        Globals.gameMenu.SaveName();

        // Launching again with the same prefs reloads the stored values into Globals.
        Launch.Start(prefs);
        Assert.Equal(1234, Globals.bestScore);
        Assert.Equal(savedHash, Globals.scoreHash);
        Assert.Equal(0, Globals.sound);
        Assert.Equal(0, Globals.graphics);
        Assert.Equal("Ann", Globals.playerName);
        Assert.Equal(1, Globals.nameChanged);
        // The expected regHash2 is the MD5 of a fixed string, not of the saved name or score.
        Assert.Equal(MD5.MD5Sum("REG_CHECK_SALT_PLACEHOLDER"), Globals.regHash2);
    }
}
