/*
 * Draws an energy bar from `fill`, clamped to [0, 1]. The bar's right edge is placed by the fill
 * value. The color and outline change only when fill crosses `fillThreshold`. Two flags record
 * which side was last applied, so each crossing writes the look once instead of every frame.
 * `Reset` empties the bar and restores the below-threshold look.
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
public class WingsBar : MonoBehaviour
{
    public float fill;

    public float fillThreshold;

    public RectTransform bar;

    public UnityEngine.UI.Image barImg;

    public UnityEngine.UI.Outline barOutline;
    public bool isEmptyOnce;
    private bool fillMore;
    private bool fillLess;

    public WingsBar() {
        // The default threshold is 12% of the bar.
        this.fillThreshold = 0.12f;
    }

    public virtual void Start()
    {
        this.fillMore = false;
        // Starting with `fillLess` set means the first rise above the threshold switches the bar
        // to white with an outline.
        this.fillLess = true;
    }

    public virtual void Update()
    {
        this.fill = Mathf.Clamp01(this.fill);
        // Fill 0 puts the right edge at -266, fill 0.5 at -133 and fill 1 at 0.
        float x = Mathf.Lerp(-266f, 0f, this.fill);
        Vector2 val = this.bar.offsetMax;
        float x2;
        val.x = x2 = x;
        Vector2 val2;
        this.bar.offsetMax = val2 = val;
        bool b20 = this.fill >= this.fillThreshold;
        // Strictly below the threshold the bar takes the dim color and loses its outline, but only
        // if the last applied state was above. A fill exactly equal to the threshold changes
        // neither state.
        if (!b20)
        {
            bool b21 = this.fillMore;
            if (b21)
            {
                ((UnityEngine.UI.Graphic) this.barImg).color = (UnityEngine.Color32) new UnityEngine.Color32((byte) 122, (byte) 66, (byte) 66, (byte) 255);
                this.fillMore = false;
                this.fillLess = true;
                ((UnityEngine.Behaviour) this.barOutline).enabled = false;
            }
        }
        bool b22 = this.fill <= this.fillThreshold;
        if (!b22)
        {
            bool b23 = this.fillLess;
            if (b23)
            {
                ((UnityEngine.UI.Graphic) this.barImg).color = (UnityEngine.Color32) new UnityEngine.Color32((byte) 255, (byte) 255, (byte) 255, (byte) 255);
                this.fillMore = true;
                this.fillLess = false;
                ((UnityEngine.Behaviour) this.barOutline).enabled = true;
            }
        }
        // True on every frame in which the clamped fill is exactly 0, not only on the first.
        this.isEmptyOnce = false;
        bool b24 = this.fill == (float) 0;
        if (b24)
            this.isEmptyOnce = true;
    }

    public virtual void Reset()
    {
        this.fill = 0f;
        this.fillMore = false;
        this.fillLess = true;
        ((UnityEngine.UI.Graphic) this.barImg).color = (UnityEngine.Color32) new UnityEngine.Color32((byte) 122, (byte) 66, (byte) 66, (byte) 255);
        ((UnityEngine.Behaviour) this.barOutline).enabled = false;
    }
}
