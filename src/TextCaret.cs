/*
 * Blinks a UI Image by switching its alpha between 0 and 0.6. The RGB channels stay as set
 * elsewhere.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class TextCaret : MonoBehaviour
{
    public TextCaret() {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        float a = 0f;
        // `PingPong(time*2, 0.8)` repeats every 0.8 s. The alpha is 0.6 while the value is above
        // 0.4 and 0 otherwise, so the caret shows for half of each cycle.
        if (!(Mathf.PingPong(Time.time * 2f, 0.8f) <= 0.4f))
            a = 0.6f;
        UnityEngine.Color color = this.GetComponent<UnityEngine.UI.Image>().color;
        color.a = a;
        this.GetComponent<UnityEngine.UI.Image>().color = color;
    }
}
