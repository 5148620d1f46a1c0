/*
 * Deactivates its game object at Start unless the system language is Russian.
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
public class VkHider : MonoBehaviour
{
    public VkHider() {
    }

    public virtual void Start()
    {
        if (Application.systemLanguage != SystemLanguage.Russian)
            this.gameObject.SetActive(false);
    }

    public virtual void Update()
    {
    }
}
