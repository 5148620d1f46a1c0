using UnityEngine;
using System;

[Serializable]
public class Keyboard : MonoBehaviour
{
    [NonSerialized]
    public static string keyboradString = string.Empty;

    public virtual void PrintSymbol(string symbol)
    {
        if (symbol.Equals("backspace"))
        {
            if (keyboradString.Length > 0)
                keyboradString = keyboradString.Substring(0, keyboradString.Length - 1);
        }
        else
            keyboradString = keyboradString + symbol;
    }
}
