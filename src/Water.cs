/*
 * Water hazard that scrolls its child textures, follows the player with ambient volume and ends
 * the run on contact. Update scrolls the textures, sets a target volume from the player's height
 * and eases the water toward x 16.5 once `BringCloser` has started it. `Overtake` stops that
 * easing and drives the water off ahead while fading the sound. `OnTriggerEnter2D` spawns a
 * splash, plays bubbles and starts game over once until `Reset`. `JumpMuting` briefly dips the
 * volume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Water : MonoBehaviour
{
    public Water() {
    }

    public virtual void Start()
    {
        // Needs an object named "MainController" carrying `Data` when this starts, or the splash
        // prefab lookup fails.
        this.data = (Data) GameObject.Find("MainController").GetComponent(typeof(Data));
        // Each instance draws its own scroll rate between 3 and 4.5 texture widths per second.
        this.scrollSpeed = UnityEngine.Random.Range(3f, 4.5f);
        this.camGO = ((UnityEngine.Component) Camera.main).gameObject;
        this.isStarted = false;
        this.isEnded = false;
        ((UnityEngine.Component) this).GetComponent<AudioSource>().volume = (float) 0;
    }

    public virtual void Update()
    {
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object) this.transform);
        while (enumerator.MoveNext())
        {
            Transform child = (UnityEngine.Transform)enumerator.Current;
            // `Repeat` keeps the offset in [0, 1). For example, an offset of 0.05 minus 0.1
            // becomes 0.95, so the texture wraps without growing.
            float height = Mathf.Repeat(((UnityEngine.Component) child).GetComponent<Renderer>().material.mainTextureOffset.x - this.scrollSpeed * Time.deltaTime, 1f);
            Vector2 val8 = ((UnityEngine.Component) child).GetComponent<Renderer>().material.mainTextureOffset;
            float x3;
            val8.x = x3 = height;
            Vector2 val9;
            ((UnityEngine.Component) child).GetComponent<Renderer>().material.mainTextureOffset = val9 = val8;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object) child);
        }
        // Lerp clamps its factor. A player at y -2.4 or lower gives 0.4, y 2.6 gives 0.25, and y
        // 7.6 or higher gives 0.1, so the water gets quieter as the player climbs.
        this.maxVolume = Mathf.Lerp(0.4f, 0.1f, (((UnityEngine.Component) Globals.player).transform.position.y + 2.4f) / 10f);
        bool b8 = Globals.gameState == State.game;
        if (b8)
        {
            // The volume is written only when the target changes. The eased write below also runs
            // every frame while `isStarted` is set.
            bool b9 = this.oldMaxVolume != this.maxVolume;
            if (b9)
            {
                this.oldMaxVolume = this.maxVolume;
                ((UnityEngine.Component) this).GetComponent<AudioSource>().volume = this.maxVolume;
            }
        }
        bool b10 = this.isStarted;
        if (b10)
        {
            // Each frame moves the water part of the way to x 16.5. `BringCloser` supplies the x 0
            // starting point.
            float x0 = Mathf.Lerp(this.transform.position.x, 16.5f, Time.deltaTime * 4f);
            Vector3 val10 = this.transform.position;
            float x1;
            val10.x = x1 = x0;
            this.transform.position = val10;
            ((UnityEngine.Component) this).GetComponent<AudioSource>().volume = Mathf.Lerp(((UnityEngine.Component) this).GetComponent<AudioSource>().volume, this.maxVolume, Time.deltaTime * 6f);
        }
    }

    public virtual void FixedUpdate()
    {
    }

    /// <summary>
    /// The flag stops overlapping runs. `sin(t + pi/2)` equals `cos t`, so over timeMove 0 to pi
    /// (about 0.79 s), |cos| goes 1, 0, 1. The volume dips from `maxVolume` to 80% of it at about
    /// 0.39 s and comes back.
    /// </summary>
    public virtual IEnumerator JumpMuting() {
        bool b11 = !this.jumpMutingFlag;
        if (b11)
        {
            bool stopFlag = false;
            float timer = Time.time;
            this.jumpMutingFlag = true;
            while (!stopFlag)
            {
                float timeMove = (Time.time - timer) * 4f;
                ((UnityEngine.Component) this).GetComponent<AudioSource>().volume = Mathf.Lerp(this.maxVolume * 0.8f, this.maxVolume, Mathf.Abs(Mathf.Sin((float) (timeMove + 1.5707963705062866))));
                bool b12 = timeMove <= 3.142000198364258;
                if (!b12)
                    stopFlag = true;
                yield return null;
            }
            this.jumpMutingFlag = false;
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D col)
    {
        // Only colliders rooted on layer 8 or 9 count, and `triggerFlag` limits this to the first
        // such contact until `Reset`.
        bool b13 = ((UnityEngine.Component) ((UnityEngine.Component) col).transform.root).gameObject.layer == 8 || ((UnityEngine.Component) ((UnityEngine.Component) col).transform.root).gameObject.layer == 9;
        if (b13)
        {
            bool b15 = !this.triggerFlag;
            if (b15)
            {
                Vector3 posRay = ((UnityEngine.Component) col).transform.position;
                // The ray starts 0.7 left of and 20 above the collider and looks down 50 units
                // through `layerMask`. A hit moves the splash onto that surface. Without a hit,
                // the splash stays at the collider's position.
                RaycastHit2D r = Physics2D.Raycast((Vector2)(posRay + new Vector3(-0.7f, (float) 20, (float) 0)), -Vector2.up, 50f, (int) this.layerMask);
                bool b17 = (UnityEngine.Object) r.collider != (UnityEngine.Object) null;
                if (b17)
                    posRay = (Vector3) r.point;
                GameObject wSplash = (GameObject) UnityEngine.Object.Instantiate(this.data.waterSplash, (Vector3)(posRay - new Vector3(0.2f, 0.2f, 0.5f)), Quaternion.identity);
                // The integer Range excludes 45, so the tilt is -35 to 44 degrees.
                int zEulerDeg = UnityEngine.Random.Range(-35, 45);
                Vector3 val11 = wSplash.transform.localEulerAngles;
                float z;
                val11.z = z = (float)zEulerDeg;
                Vector3 val12;
                wSplash.transform.localEulerAngles = val12 = val11;
                // Parenting makes the splash move with the water.
                wSplash.transform.parent = this.transform;
                wSplash.GetComponent<AudioSource>().volume = 0.1f;
                this.StartCoroutine(this.PlaySoundOnce(Globals.data.waterBubbles, 1f));
                this.triggerFlag = true;
                // A splash that happens after game over stays at volume 0.1. Only the contact that
                // causes game over plays it at full volume.
                if (!Globals.gameOver)
                {
                    this.StartCoroutine(Globals.controller.GameOver());
                    wSplash.GetComponent<AudioSource>().volume = 1f;
                }
            }
        }
    }

    /// <summary>
    /// Only the first call matters. It snaps the water to x 0 and starts the easing toward 16.5 in
    /// Update.
    /// </summary>
    public virtual void BringCloser()
    {
        if (!this.isStarted)
        {
            int x2 = 0;
            Vector3 val13 =  this.transform.position;
            float x3;
            val13.x = x3 = (float)x2;
            Vector3 val14;
            this.transform.position = val14 = val13;
            this.isStarted = true;
        }
    }

    /// <summary>
    /// Clears `isStarted` so Update stops pulling the water back to 16.5. `sine` is elapsed time
    /// minus 1, and Lerp clamps it. The volume holds at `maxVolume` for the first second and fades
    /// to 0 by second 2. The loop ends only after 2 s and once x passes 50, then sets `isEnded`.
    /// </summary>
    public virtual IEnumerator Overtake() {
        this.isStarted = false;
        bool stopFlag = false;
        float timer = Time.time;
        while (!stopFlag)
        {
            float sine = (Time.time - timer) - 1;
            this.transform.Translate((Vector3)(new Vector3(Globals.maxSpeed * Time.deltaTime, (float) 0, (float) 0)));
            bool b18 = sine <= (float) 1;
            if (!b18)
            {
                bool b19 =  this.transform.position.x <= 50;
                if (!b19)
                    stopFlag = true;
            }
            ((UnityEngine.Component) this).GetComponent<AudioSource>().volume = Mathf.Lerp(this.maxVolume, (float) 0, sine);
            yield return null;
        }
        this.isEnded = true;
    }

    /// <summary>
    /// Plays the clip on a temporary object at the water's position and destroys that object once
    /// playback stops.
    /// </summary>
    public virtual IEnumerator PlaySoundOnce(AudioClip clip, float vol) {
        GameObject go = new GameObject();
        go.transform.position = this.transform.position;
        AudioSource goAudioSource = (AudioSource) go.AddComponent(typeof(AudioSource));
        go.name = "WaterBubbles";
        goAudioSource.clip = clip;
        goAudioSource.loop = false;
        goAudioSource.volume = vol;
        goAudioSource.Play();
        while (goAudioSource.isPlaying)
            yield return null;
        UnityEngine.Object.Destroy(go);
    }

    public virtual void Reset()
    {
        this.triggerFlag = false;
    }

    private float scrollSpeed;

    private GameObject camGO;

    private Data data;

    private bool jumpMutingFlag;

    private bool triggerFlag;

    public bool isStarted;

    public bool isEnded;

    public LayerMask layerMask;

    public float maxVolume;

    private float oldMaxVolume;
}
