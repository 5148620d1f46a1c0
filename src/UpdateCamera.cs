/*
 * Moves the camera to follow the player. During play only the height follows, moving a fixed
 * fraction per frame. After game over, x and y both ease toward the player, with x kept at the
 * horizontal offset captured at Start or by `UpdateXOffset`. The height is clamped to [-3, 20]
 * every frame.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UpdateCamera : MonoBehaviour
{
    public GameObject player;

    private float oldZoom;

    private float newZoom;

    public float cameraZoom;

    private float xOffset;

    public UpdateCamera() {
    }

    /// <summary>
    /// Records the camera-to-player gap on x, which the game-over branch restores.
    /// </summary>
    public virtual void Start()
    {
        this.xOffset = this.transform.position.x - this.player.transform.position.x;
    }

    public virtual void Update()
    {
        bool b5 = !Globals.gameOver;
        if (b5)
        {
            float yClampEdge = 0f;
            bool b6 = !(this.player.GetComponent<Rigidbody2D>().velocity.y >= (float) 0);
            if (b6)
                yClampEdge = this.player.GetComponent<Rigidbody2D>().velocity.y;
            // Each frame covers one tenth of the remaining gap. For a camera at y 0 and a player
            // at y 5, the camera moves to 0.5 and then to 0.95. The rate depends on frame rate,
            // not on time.
            float y0 = this.transform.position.y + (this.player.transform.position.y - this.transform.position.y) / 10f;
            Vector3 val3 = this.transform.position;
            float y1;
            val3.y = y1 = y0;
            this.transform.position = val3;
        }
        else
        {
            // Rate `deltaTime*4` closes about 4/60 of the gap per frame at 60 fps.
            float y2 = Mathf.Lerp(this.transform.position.y, this.player.transform.position.y, Time.deltaTime * 4f);
            Vector3 val4 = this.transform.position;
            float y3;
            val4.y = y3 = y2;
            this.transform.position = val4;
            float x0 = Mathf.Lerp(this.transform.position.x, this.player.transform.position.x + this.xOffset, Time.deltaTime * 4f);
            Vector3 val5 = this.transform.position;
            float x1;
            val5.x = x1 = x0;
            this.transform.position = val5;
        }
        // Applied after both branches, so neither can push the camera beyond these bounds.
        float a = Mathf.Clamp(this.transform.position.y, -3f, 20f);
        Vector3 val6 = this.transform.position;
        float y4;
        val6.y = y4 = a;
        Vector3 val7;
        this.transform.position = val7 = val6;
    }

    /// <summary>
    /// Call this after the camera or player is moved on x, otherwise game over eases back to the
    /// old offset.
    /// </summary>
    public virtual void UpdateXOffset()
    {
        this.xOffset = this.transform.position.x - this.player.transform.position.x;
    }

}
