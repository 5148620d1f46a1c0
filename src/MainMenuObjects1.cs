/*
 * Its Start, Update and Main methods are empty, so attaching it adds no behaviour to a GameObject.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class MainMenuObjects1 : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
