/*
 * Bats fly right across the screen in a sine-wave bob with randomly flickering frames. A static
 * factory spawns a cloud of them under one container, and a static flag lets every bat be removed
 * at once. Movement runs only in the game or start-animation states, but the flag is checked every
 * frame regardless and stays set until Reset is called.
 */
using UnityEngine;
[System.Serializable]
public class Bat : MonoBehaviour {

	void Start () 
	{
		timer = Time.time + freq;
		startTime = Time.time;
		startPos = new Vector2(transform.position.x, transform.position.y);
		speed = Random.Range(1.5f, 2.5f);
	}

	void Update () 
	{
		if (Globals.gameState == State.game || Globals.gameState == State.startAnim)
		{
		if (Time.time > timer) 
		{ 
			// Picks a random frame from the first ten entries, so sprites needs at least ten
			// elements.
			GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, 10)];
			timer = Time.time + freq;
		}
		Vector3 position = transform.position;
		// The bob is an absolute offset from the spawn height, with amplitude twice size and
		// angular rate twice the per-bat random speed.
		position.y = startPos.y + Mathf.Sin(Time.time*(speed*2))*(size*2);
		transform.position = position;
		transform.Translate(new Vector3(speed*5 * Time.deltaTime, 0, 0));
		if (transform.position.x > 12) Destroy(gameObject);
		}

		if (destroyFlag) Destroy(gameObject);
	}

	public static void CreateBatsCloud(int num, Vector3 pos, float size)
	{
		GameObject container = Instantiate(Globals.data.batsContainer, Vector3.zero, Quaternion.identity);
		container.GetComponent<BatsContainer>().numBats = num;
		for (int i=0; i<num; i++)
		{
		GameObject tempBat = Instantiate(Globals.data.bat, Vector3.zero, Quaternion.identity);
		// Each bat is scattered within ±2 horizontally and ±1.2 vertically around pos, and scaled
		// to 60–100% of size.
		tempBat.transform.position = pos + new Vector3(Random.Range(-2f, 2f), Random.Range(-1.2f, 1.2f), 0);
		float ratio = Random.Range(0.6f, 1f);
		tempBat.transform.localScale = new Vector2(size*ratio, size*ratio);
		tempBat.GetComponent<Bat>().freq = Random.Range(0.04f, 0.06f);
		// size is stored separately because Update uses it for the bob amplitude.
		tempBat.GetComponent<Bat>().size = size*ratio;
		tempBat.transform.parent = container.transform;
		}
	}

	public Sprite[] sprites;
	public float freq = 0.1f;
	public float size = 1.0f;
	private float timer = 0.0f;	
	private float startTime = 0.0f;	
	private Vector2 startPos = new Vector2(0,0);	
	private float speed = 1.0f;

	public static bool destroyFlag = false;
	public static AudioSource audio;

	public static void DestroyAllBats()
	{
		destroyFlag = true;
	}

	public static void Reset()
	{
		destroyFlag = false;
	}

}
