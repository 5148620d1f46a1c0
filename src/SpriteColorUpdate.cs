/*
 * Tints this object's SpriteRenderer by the graphics setting. Start applies the color once, and
 * Update reapplies it only when `Globals.graphics` changes. Setting 0 gives opaque dark grey
 * (25,25,25), and any other value gives opaque black.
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
public class SpriteColorUpdate : MonoBehaviour
{
    public SpriteColorUpdate() {
    }

    public virtual void Start()
    {
        this.sr = this.GetComponent<UnityEngine.SpriteRenderer>();
        this.ChangeColor();
        this.oldGfx = Globals.graphics;
    }

    public virtual void Update()
    {
        if (this.oldGfx != Globals.graphics)
        {
            this.ChangeColor();
            this.oldGfx = Globals.graphics;
        }
    }

    public virtual void ChangeColor()
    {
        if (Globals.graphics == 0)
            this.sr.color = new UnityEngine.Color32(25, 25, 25, 255);
        else
            this.sr.color = new UnityEngine.Color32(0, 0, 0, 255);
    }

    /// <summary>
    /// The last graphics value applied, compared each frame so the color is written only on a
    /// change.
    /// </summary>
    private int oldGfx;
    private UnityEngine.SpriteRenderer sr;
}
