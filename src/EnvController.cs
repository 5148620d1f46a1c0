/*
 * Spawns background silhouettes into three parallax layers: layers 1 and 2 are topped up whenever
 * they hold fewer than three children, while layer 3 gets one element every 15–25 seconds, only
 * during play. Each element is a new sprite object with an EnvElement component, placed at x = 20
 * beyond the world offset with its layer's tint.
 */
using UnityEngine;
[System.Serializable]
public class EnvController : MonoBehaviour {

	public Transform layer1;
	public Transform layer2;
	public Transform layer3;
	private float timerLayer3;

	void Start () 
	{
		timerLayer3 = Time.time + Random.Range(15f,25f);
	}

	void Update () 
	{
		float size;

		if (layer1.gameObject.activeSelf && layer1.childCount < 3)
		{
		size = Random.Range(0.13f, 0.145f);
		CreateElement(layer1, new Color(0.118f, 0.043f, 0, 1), 1);
		}

		if (layer2.gameObject.activeSelf && layer2.childCount < 3)
		{
		size = Random.Range(0.29f, 0.31f);
		CreateElement(layer2, new Color(0.318f, 0.227f, 0.149f, 1), 2);
		}

		if (layer3.gameObject.activeSelf && Globals.gameState == State.game)
		{
			if (Time.time > timerLayer3)
			{
			CreateElement(layer3, new Color(0.537f, 0.404f, 0.247f, 1), 3);
			timerLayer3 = Time.time + Random.Range(15f,25f);
			}
		}
	}

	/// <summary>
	/// num selects per-layer scale, height and sprite range: layer 1 uses sprites 0–1, layer 2 uses
	/// 2–3 and layer 3 uses 4–7, as integer Random.Range excludes its upper bound.
	/// </summary>
	void CreateElement (Transform layer, Color col, int num)
	{
		GameObject tempEnv = new GameObject();
		SpriteRenderer sprite = tempEnv.AddComponent<SpriteRenderer>();
		tempEnv.AddComponent<EnvElement>();
		float size = Random.Range(1.0f, 1.2f);
		float pos = Random.Range(-5.2f, -5.5f);
		int env = Random.Range(0, 2);
		if (num == 2)
		{
		size = Random.Range(1.1f, 1.4f);
		pos = Random.Range(-4.5f, -4.8f);
		env = Random.Range(2, 4);
		}
		if (num == 3)
		{
		size = Random.Range(1.0f, 1.2f);
		pos = Random.Range(-5.2f, -5.5f);
		env = Random.Range(4, 8);
		}
		float fact = Random.Range(-0.1f, 0f);
		tempEnv.transform.localScale = new Vector3(size, size, size);
		sprite.sprite = Globals.data.envElement[env];
		// Each channel, alpha included, is darkened by up to 0.1.
		sprite.color = col + new Color(fact, fact, fact, fact);
		tempEnv.transform.parent = layer;
		tempEnv.transform.position = new Vector3(20 + Globals.worldOffset, pos, layer.position.z);
	}
}
