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
        this.camGO = Camera.main.gameObject;
        this.isStarted = false;
        this.isEnded = false;
        this.GetComponent<AudioSource>().volume = 0;
    }

    public virtual void Update()
    {
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.transform);
        while (enumerator.MoveNext())
        {
            Transform child = (Transform)enumerator.Current;
            // `Repeat` keeps the offset in [0, 1). For example, an offset of 0.05 minus 0.1
            // becomes 0.95, so the texture wraps without growing.
            Vector2 offset = child.GetComponent<Renderer>().material.mainTextureOffset;
            offset.x = Mathf.Repeat(offset.x - this.scrollSpeed * Time.deltaTime, 1f);
            child.GetComponent<Renderer>().material.mainTextureOffset = offset;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
        }
        // Lerp clamps its factor. A player at y -2.4 or lower gives 0.4, y 2.6 gives 0.25, and y
        // 7.6 or higher gives 0.1, so the water gets quieter as the player climbs.
        this.maxVolume = Mathf.Lerp(0.4f, 0.1f, (Globals.player.transform.position.y + 2.4f) / 10f);
        if (Globals.gameState == State.game)
        {
            // The volume is written only when the target changes. The eased write below also runs
            // every frame while `isStarted` is set.
            if (this.oldMaxVolume != this.maxVolume)
            {
                this.oldMaxVolume = this.maxVolume;
                this.GetComponent<AudioSource>().volume = this.maxVolume;
            }
        }
        if (this.isStarted)
        {
            // Each frame moves the water part of the way to x 16.5. `BringCloser` supplies the x 0
            // starting point.
            Vector3 position = this.transform.position;
            position.x = Mathf.Lerp(position.x, 16.5f, Time.deltaTime * 4f);
            this.transform.position = position;
            this.GetComponent<AudioSource>().volume = Mathf.Lerp(this.GetComponent<AudioSource>().volume, this.maxVolume, Time.deltaTime * 6f);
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
        if (!this.jumpMutingFlag)
        {
            bool stopFlag = false;
            float timer = Time.time;
            this.jumpMutingFlag = true;
            while (!stopFlag)
            {
                float timeMove = (Time.time - timer) * 4f;
                this.GetComponent<AudioSource>().volume = Mathf.Lerp(this.maxVolume * 0.8f, this.maxVolume, Mathf.Abs(Mathf.Sin(timeMove + Mathf.PI / 2)));
                if (timeMove > 3.142f)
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
        if (col.transform.root.gameObject.layer == 8 || col.transform.root.gameObject.layer == 9)
        {
            if (!this.triggerFlag)
            {
                Vector3 posRay = col.transform.position;
                // The ray starts 0.7 left of and 20 above the collider and looks down 50 units
                // through `layerMask`. A hit moves the splash onto that surface. Without a hit,
                // the splash stays at the collider's position.
                RaycastHit2D r = Physics2D.Raycast(posRay + new Vector3(-0.7f, 20, 0), -Vector2.up, 50f, this.layerMask);
                if (r.collider != null)
                    posRay = r.point;
                GameObject wSplash = UnityEngine.Object.Instantiate(this.data.waterSplash, posRay - new Vector3(0.2f, 0.2f, 0.5f), Quaternion.identity);
                // The integer Range excludes 45, so the tilt is -35 to 44 degrees.
                int zEulerDeg = UnityEngine.Random.Range(-35, 45);
                Vector3 eulerAngles = wSplash.transform.localEulerAngles;
                eulerAngles.z = zEulerDeg;
                wSplash.transform.localEulerAngles = eulerAngles;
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
            Vector3 position = this.transform.position;
            position.x = 0;
            this.transform.position = position;
            this.isStarted = true;
        }
    }

    /// <summary>
    /// Clears `isStarted` so Update stops pulling the water back to 16.5. `fadeTime` is elapsed time
    /// minus 1, and Lerp clamps it. The volume holds at `maxVolume` for the first second and fades
    /// to 0 by second 2. The loop ends only after 2 s and once x passes 50, then sets `isEnded`.
    /// </summary>
    public virtual IEnumerator Overtake() {
        this.isStarted = false;
        bool stopFlag = false;
        float timer = Time.time;
        while (!stopFlag)
        {
            float fadeTime = (Time.time - timer) - 1;
            this.transform.Translate(new Vector3(Globals.maxSpeed * Time.deltaTime, 0, 0));
            if (fadeTime > 1)
            {
                if (this.transform.position.x > 50)
                    stopFlag = true;
            }
            this.GetComponent<AudioSource>().volume = Mathf.Lerp(this.maxVolume, 0, fadeTime);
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
