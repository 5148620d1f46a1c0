/*
 * Turns a held press into repeated "backspace" symbols sent to the assigned `Keyboard`. The
 * pointer handlers set this tracker's flag, and Update reads it each frame to time the repeats.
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
public class PointerDownTracker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set by a press or release on this tracker alone.
    /// </summary>
    [NonSerialized]
    public bool pointerDown;

    public bool isPressed;

    public bool isPressedFlag;

    public float callTimer;

    public Keyboard keyboard;

    public PointerDownTracker() {
    }

    public virtual void OnPointerDown(PointerEventData eventData) {
        this.pointerDown = true;
    }

    public virtual void OnPointerUp(PointerEventData eventData) {
        this.pointerDown = false;
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// The first pressed frame sends one backspace and waits 0.5 s. After that, one is sent every
    /// 0.05 s. At most one goes out per frame, so low frame rates repeat more slowly. Releasing
    /// clears `isPressedFlag` so the next press starts over.
    /// </summary>
    public virtual void Update()
    {
        this.isPressed = this.pointerDown;
        if (this.isPressed)
        {
            if (!this.isPressedFlag)
            {
                this.isPressedFlag = true;
                this.keyboard.PrintSymbol("backspace");
                this.callTimer = Time.time + 0.5f;
            }
            if (Time.time > this.callTimer)
            {
                this.keyboard.PrintSymbol("backspace");
                this.callTimer = Time.time + 0.05f;
            }
        }
        else
            this.isPressedFlag = false;
    }
}
