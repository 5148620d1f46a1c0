/*
 * Drives a bat cloud's sound: volume fades in over half a second, then follows the fraction of
 * child bats still alive, and the container destroys itself once it has no children.
 */
using UnityEngine;
[System.Serializable]
public class BatsContainer : MonoBehaviour
{
	public float numBats = 0.0f;
	private float timer = 0.0f;	

	void Start () {
		timer = Time.time;
	}

	void Update () {
	if (Time.time < timer + 0.5f) GetComponent<AudioSource>().volume = Mathf.Lerp(0, 1, (Time.time - timer) * 2);
	else GetComponent<AudioSource>().volume = transform.childCount*1f / numBats;
	if (transform.childCount == 0) Destroy(gameObject);
	}
}
