/*
 * Animates a dust puff that spins, grows and fades, and destroys itself once fully transparent.
 */
using UnityEngine;
[System.Serializable]
public class DustParticle : MonoBehaviour {

	private float startSize = 0.0f;
	private float startTime = 0.0f;
	private float angSpeed = 0.0f;

	void Start () 
	{
		startSize = transform.localScale.x;
		startTime = Time.time;
		angSpeed = Random.Range(30f, 60f) * Sys.RandomSign();

	}

	void Update () 
	{
		float scale = Mathf.Lerp(startSize, startSize * 8, (Time.time - startTime) * 0.5f);
		transform.localScale = new Vector2(scale, scale);
		transform.Rotate(new Vector3(0,0, angSpeed * Time.deltaTime));
		float alpha = Mathf.Lerp(1, 0, (Time.time - startTime) * 0.7f);
		Color color = GetComponent<SpriteRenderer>().color;
		color.a = alpha;
		GetComponent<SpriteRenderer>().color = color;
		// Alpha hits zero after 1/0.7 ≈ 1.43 s, while scale needs 2 s to reach eight times, so the
		// puff is removed at about six times its start size.
		if (alpha == 0) Destroy(gameObject);
	}
}
