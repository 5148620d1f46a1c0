/*
 * Every Keyboard types into one shared static string. PrintSymbol appends the symbol it is given,
 * while "backspace" removes the last character; on an empty string it leaves the string empty.
 */
using UnityEngine;
using System;

[Serializable]
public class Keyboard : MonoBehaviour
{
    [NonSerialized]
    public static string keyboardString = string.Empty;

    public virtual void PrintSymbol(string symbol)
    {
        if (symbol.Equals("backspace"))
        {
            if (keyboardString.Length > 0)
                keyboardString = keyboardString.Substring(0, keyboardString.Length - 1);
        }
        else
            keyboardString = keyboardString + symbol;
    }
}
