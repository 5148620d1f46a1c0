/*
 * Moves a background element for parallax: x drifts left more slowly with greater depth z and
 * follows the camera's horizontal travel by z / 30, while y blends toward the camera height by z /
 * 13. It is destroyed once left of -20 beyond the world offset.
 */
using UnityEngine;
[System.Serializable]
public class EnvElement : MonoBehaviour {

	private Vector3 startPos;
	private float moveXpos = 0.0f;
	
	private Vector3 camOldPos;
	private Vector3 camDeltaPos;
	private Vector3 camStartPos;
	
	void Start () {
		
	startPos = transform.position;
	camStartPos = Camera.main.transform.position;
	camOldPos = Camera.main.transform.position;
	moveXpos = transform.position.x;

}
	
	void Update () 
	{
	
		camDeltaPos = Camera.main.transform.position - camOldPos;
		camOldPos = Camera.main.transform.position;
	
	}
	
	void LateUpdate () 
	{
		
	// E.g. z = 10 drifts at half of -globalSpeed/1.3; at z ≥ 20 the clamped lerp gives no drift.
	if (!Globals.gameOver) moveXpos += Mathf.Lerp(-Globals.globalSpeed/1.3f, 0, transform.position.z / 20) * Time.deltaTime;
	Vector3 position = transform.position;
	position.x = moveXpos + Mathf.Lerp(0, Camera.main.transform.position.x - camStartPos.x, transform.position.z / 30);
	transform.position = position;
	
	position = transform.position;
	position.y = Mathf.Lerp(startPos.y, Camera.main.transform.position.y + startPos.y, transform.position.z /13);
	transform.position = position;

	if (transform.position.x < -20 + Globals.worldOffset) Destroy(gameObject);

	}

}
