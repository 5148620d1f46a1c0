/*
 * Holds scene-assigned prefabs, sprites and audio clips that other components read through
 * Globals.data, with quality-related scene objects grouped in Quality.
 */
using UnityEngine;
[System.Serializable]
public class Quality
{
public GameObject screenSmoke;
public GameObject layer1Env;
public GameObject layer2Env;
public GameObject screenGrad_Top;
public GameObject screenGrad_Bottom;
public GameObject waterGrad1;
public GameObject waterGrad2;
}

[System.Serializable]
public class Data : MonoBehaviour {

	/// <summary>
	/// Bat.CreateBatsCloud instantiates bat once per bat and batsContainer once per cloud, so bat
	/// needs a Bat component and batsContainer a BatsContainer plus an AudioSource.
	/// </summary>
	public GameObject bat;
	public GameObject batsContainer;
	public GameObject ragdoll;
	public GameObject waterSplash;
	public GameObject bloodSplash;
	public GameObject dustParticle;
	public GameObject mainMenuObjects;

	public GameObject saw;
	public GameObject thorns;

	public GameObject stone;
	public GameObject[] grassLine;
	public GameObject[] grassBundle;
	public GameObject[] grassFault;
	public GameObject grassBundleSideL;
	public GameObject feather;

	public GameObject[] platformSmall;
	public GameObject[] platformLarge;
	public GameObject[] platformCracked;
	public GameObject[] platformSky;
	public GameObject plateSegment;
	public GameObject[] plateSegmentBorderL;

	/// <summary>
	/// EnvController indexes this array from 0 to 7, so it needs at least eight sprites.
	/// </summary>
	public Sprite[] envElement;

	public Quality quality;

	public AudioClip footstepGrassRun;
	public AudioClip jump;
	public AudioClip stoneImpact;
	public AudioClip waterBubbles;
	public AudioClip keyDown;
	public AudioClip keyUp;


	void Start () 
	{
	}
	
	void Update () {
	}
}
