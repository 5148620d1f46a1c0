/*
 * Works as a self-removing container: each frame it checks its child count and destroys its own
 * GameObject once no children remain.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

[Serializable]
public class MainMenuObjects : MonoBehaviour
{
    public GameObject lastSegment;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (base.transform.childCount == 0)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
