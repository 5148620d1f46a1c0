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
        if (!Globals.gameOver)
        {
            float fallSpeed = 0f;
            if (this.player.GetComponent<Rigidbody2D>().velocity.y < 0)
                fallSpeed = this.player.GetComponent<Rigidbody2D>().velocity.y;
            // Each frame covers one tenth of the remaining gap. For a camera at y 0 and a player
            // at y 5, the camera moves to 0.5 and then to 0.95. The rate depends on frame rate,
            // not on time.
            Vector3 position = this.transform.position;
            position.y = position.y + (this.player.transform.position.y - position.y) / 10f;
            this.transform.position = position;
        }
        else
        {
            // Rate `deltaTime*4` closes about 4/60 of the gap per frame at 60 fps.
            Vector3 position = this.transform.position;
            position.y = Mathf.Lerp(position.y, this.player.transform.position.y, Time.deltaTime * 4f);
            position.x = Mathf.Lerp(position.x, this.player.transform.position.x + this.xOffset, Time.deltaTime * 4f);
            this.transform.position = position;
        }
        // Applied after both branches, so neither can push the camera beyond these bounds.
        Vector3 clamped = this.transform.position;
        clamped.y = Mathf.Clamp(clamped.y, -3f, 20f);
        this.transform.position = clamped;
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
