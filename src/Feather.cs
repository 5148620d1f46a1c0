/*
 * A collectible feather scrolls left at the global speed until game over; when the Player's root
 * touches its trigger it adds 0.03 to the wings bar fill and plays a pickup effect before removing
 * itself. A static flag clears every feather, and each new feather's Start resets it.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Feather : MonoBehaviour
{

	public SpriteRenderer feather;
	public SpriteRenderer backlight;
	public AudioClip[] sound;
	private bool taken;
	public static bool destroyFlag;

	void Start () {
	destroyFlag = false;
	}
	
	void Update () 
	{
	if (!Globals.gameOver) {Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.x = -Globals.globalSpeed; GetComponent<Rigidbody2D>().velocity = velocity;}
	else {Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.x = 0.0f; GetComponent<Rigidbody2D>().velocity = velocity;}


	// Off-screen feathers linger until their sound finishes.
	if (transform.position.x < -20 + Globals.worldOffset && !GetComponent<AudioSource>().isPlaying) Destroy(gameObject);
	if (destroyFlag) Destroy(gameObject);

	}	

 	void OnTriggerEnter2D (Collider2D col)
 	{
  		if (!taken && col.GetComponent<Collider2D>().transform.root.gameObject.name.Equals("Player"))
  		{
		Globals.wingsBar.fill = Globals.wingsBar.fill + 0.03f;
		// taken stops a further trigger contact from adding fill again while the pickup animation
		// runs.
		taken = true;
  		StartCoroutine(AnimAndDestroy());
  		}
  	}

  	IEnumerator AnimAndDestroy()
  	{
  		bool makeDestroy = false;
  		float timer = Time.time;
  		GetComponent<AudioSource>().clip = sound[Random.Range(0, sound.Length)];
  		GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
		GetComponent<AudioSource>().Play();
		while (!makeDestroy)
		{
		// val reaches 1 after 1/8 s, by which time the backlight has grown from 1 to 3 and faded
		// out, but the loop keeps yielding until the sound also stops.
		float val = (Time.time - timer) * 8;
		if (val > 1 && !GetComponent<AudioSource>().isPlaying) makeDestroy = true;
		float size = Mathf.Lerp(1, 3, val);
		float alpha = Mathf.Lerp(1, 0, val);
		backlight.transform.localScale = new Vector3(size, size, size);
		Color backColor = backlight.color;
		backColor.a = alpha;
		backlight.color = backColor;
		Color featherColor = feather.color;
		featherColor.a = 0;
		feather.color = featherColor;
		yield return null;
		}
		Destroy(gameObject);
  	}

	public static void DestroyAllFeathers()
	{
		destroyFlag = true;
	}
}
