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
        Vector2 offsetMax = this.bar.offsetMax;
        offsetMax.x = Mathf.Lerp(-266f, 0f, this.fill);
        this.bar.offsetMax = offsetMax;
        // Strictly below the threshold the bar takes the dim color and loses its outline, but only
        // if the last applied state was above. A fill exactly equal to the threshold changes
        // neither state.
        if (this.fill < this.fillThreshold)
        {
            if (this.fillMore)
            {
                this.barImg.color = new UnityEngine.Color32(122, 66, 66, 255);
                this.fillMore = false;
                this.fillLess = true;
                this.barOutline.enabled = false;
            }
        }
        if (this.fill > this.fillThreshold)
        {
            if (this.fillLess)
            {
                this.barImg.color = new UnityEngine.Color32(255, 255, 255, 255);
                this.fillMore = true;
                this.fillLess = false;
                this.barOutline.enabled = true;
            }
        }
        // True on every frame in which the clamped fill is exactly 0, not only on the first.
        this.isEmptyOnce = false;
        if (this.fill == 0)
            this.isEmptyOnce = true;
    }

    public virtual void Reset()
    {
        this.fill = 0f;
        this.fillMore = false;
        this.fillLess = true;
        this.barImg.color = new UnityEngine.Color32(122, 66, 66, 255);
        this.barOutline.enabled = false;
    }
}
