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
            float speed = -Globals.globalSpeed;
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            velocity.x = speed;
            GetComponent<Rigidbody2D>().velocity = velocity;
            if (base.transform.position.x + this.length < -(20))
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
