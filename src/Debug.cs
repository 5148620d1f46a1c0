/*
 * Gives the attached 2D rigidbody a starting horizontal velocity of 0.2 while keeping its vertical
 * velocity.
 */
using UnityEngine;
[System.Serializable]
public class Debug : MonoBehaviour {

	void Start () {

	Vector2 vel;
	vel = GetComponent<Rigidbody2D>().velocity;
	vel.x = 0.2f;
	GetComponent<Rigidbody2D>().velocity = vel;
	
}

	void Update () 
	{
	}
}
