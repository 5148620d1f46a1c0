/*
 * Moves a platform left with the world, tracks its horizontal extent in Limits, and removes it
 * once it scrolls past the left cutoff. A platform with a cracked fragment also runs SplitOff
 * once, when the player has moved far enough past the platform's left edge while staying below a
 * set height. SplitOff plays the sound, hides the smoke and slides the fragment to its end
 * position. Horizontal motion stops once Globals.gameOver is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class Limits
{
    public float left;
    public float right;
}

[Serializable]
public class Cracked
{
    public Transform fragment;
    public Vector2 fragment_StartPos;
    public Vector2 fragment_EndPos;
    public GameObject smoke;
    public bool done;
}

[Serializable]
public class Platform : MonoBehaviour
{
    public Transform LimitLeft;
    public Transform LimitRight;
    public float length;
    public Limits limits;
    public int type;
    public Cracked cracked;
    private Data data;

    public virtual void Start()
    {
        this.limits.left = base.transform.position.x;
        this.limits.right = base.transform.position.x + this.length;
        if (this.cracked.fragment)
        {
            this.cracked.fragment_StartPos = new Vector2(this.cracked.fragment.localPosition.x, this.cracked.fragment.localPosition.y);
        }
        this.data = (Data)GameObject.Find("MainController").GetComponent(typeof(Data));
    }

    public virtual void LateUpdate()
    {
        this.limits.left = base.transform.position.x;
        this.limits.right = base.transform.position.x + this.length;
        if (!Globals.gameOver)
        {
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            velocity.x = -Globals.globalSpeed;
            GetComponent<Rigidbody2D>().velocity = velocity;
            if (this.cracked.fragment)
            {
                // A cracked platform is kept until its AudioSource stops, so the split sound is
                // not cut off; with worldOffset at -20 the cutoff is x = -40.
                if (this.limits.right < -20 + Globals.worldOffset && !GetComponent<AudioSource>().isPlaying)
                {
                    UnityEngine.Object.Destroy(base.gameObject);
                }
            }
            else if (this.limits.right < -20 + Globals.worldOffset)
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
        if (this.cracked.fragment && !Globals.gameOver)
        {
            // Triggers once the left edge is more than 12.5 units behind the player, e.g. with the
            // player at x = 3 the left edge must be below -9.5, and only while the player is below
            // y = 5.
            if (this.limits.left < Globals.player.transform.position.x - (12.5F))
            {
                if (Globals.player.transform.position.y < 5F && !this.cracked.done)
                {
                    StartCoroutine(SplitOff());
                    this.cracked.done = true;
                }
            }
        }
    }

    public virtual IEnumerator SplitOff()
    {
        bool flag = false;
        float timer = Time.realtimeSinceStartup;
        GetComponent<AudioSource>().Play();
        this.cracked.smoke.SetActive(false);
        while (!flag)
        {
            float val = Time.realtimeSinceStartup - timer;
            this.cracked.fragment.localPosition = Vector2.Lerp(this.cracked.fragment_StartPos, this.cracked.fragment_EndPos, val);
            // Mathf.Lerp clamps its parameter to 0..1, so this turns true once a full real-time
            // second has passed; Vector2.Lerp also clamps, leaving the fragment exactly at its end
            // position.
            if (Mathf.Lerp(0F, 1F, val) == 1F)
            {
                flag = true;
            }
            yield return null;
        }
    }

    public static void Delete()
    {
    }

    public virtual void Main()
    {
    }
}
