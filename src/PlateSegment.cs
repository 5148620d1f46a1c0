/*
 * Scrolls a segment left each LateUpdate by setting its Rigidbody2D x velocity to -globalSpeed
 * while keeping the y velocity. It stops horizontal motion once the game is over.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

[Serializable]
public class PlateSegment : MonoBehaviour
{
    public float length;

    public virtual void Start()
    {
    }

    public virtual void LateUpdate()
    {
        if (!Globals.gameOver)
        {
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            velocity.x = -Globals.globalSpeed;
            GetComponent<Rigidbody2D>().velocity = velocity;
            // The segment is destroyed when its right end, x plus length, passes -20; unlike
            // Platform, worldOffset does not apply here.
            if (base.transform.position.x + this.length < -20)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
        else
        {
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            velocity.x = 0;
            GetComponent<Rigidbody2D>().velocity = velocity;
        }
    }

    public virtual void Main()
    {
    }
}
