/*
 * Inert component whose only action is `DisableSelf`. That call deactivates the whole game object,
 * not just this script.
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
public class ScreenUpdater : MonoBehaviour
{
    public ScreenUpdater() {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
