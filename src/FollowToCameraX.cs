/*
 * Keeps the object's starting x as a fixed offset from the main camera's x each frame, leaving y
 * and z unchanged.
 */
using UnityEngine;
[System.Serializable]
public class FollowToCameraX : MonoBehaviour {

	private Vector3 startPos;
	
	void Start () {

	startPos = transform.position;

}
	
	void Update () 
	{

	Vector3 position = transform.position;
	position.x = Camera.main.transform.position.x + startPos.x;
	transform.position = position;
	
	}

}
