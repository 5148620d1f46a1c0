/*
 * Plays a sprite flipbook once, moving to the next frame every freq seconds, and destroys the
 * object when the frames run out.
 */
using UnityEngine;

[System.Serializable]
public class AnimateAndDestroy : MonoBehaviour {

	void Start () {
		timer = Time.time + freq;
	}

	void Update () {
	if (Time.time > timer) { 
		spriteNum++;
		if (spriteNum < sprites.Length) GetComponent<SpriteRenderer>().sprite = sprites[spriteNum];
		else GetComponent<SpriteRenderer>().sprite = null;
		timer = Time.time + freq;
	}

	// With audio, the object can go once the last frame shows and the sound has stopped (5
	// sprites: index 4 qualifies); without audio it waits for index 5, where the sprite is
	// cleared.
	if (GetComponent<AudioSource>()) { if (spriteNum > sprites.Length - 2 && !GetComponent<AudioSource>().isPlaying) Destroy(gameObject); }
	else if (spriteNum > sprites.Length - 1) Destroy(gameObject);

	}

public Sprite[] sprites;
public float freq = 0.02f;
public int spriteNum = 0;
private float timer = 0.0f;	
}
