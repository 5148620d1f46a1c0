/*
 * Scrolls its Renderer's texture offset on x: at `forcedSpeed` while `forced`, else at
 * `Globals.globalSpeed` times `speedFactor`.
 */
using UnityEngine;
using System;

[Serializable]
public class ScrollBackground : MonoBehaviour
{
    public bool forced;
    public float forcedSpeed;
    public float speedFactor;

    public virtual void Update()
    {
        float speed = forced ? forcedSpeed : Globals.globalSpeed * speedFactor;
        Vector2 offset = GetComponent<Renderer>().material.mainTextureOffset;
        offset.x = Mathf.Repeat(offset.x - speed * Time.deltaTime, 1f);
        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
