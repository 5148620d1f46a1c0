/*
 * Clones its own UI image 88 times into stacked horizontal strips, each one hundredth of the
 * parent's height, with every second strip tinted grey; clones are named Line_99 down to Line_12.
 */
using UnityEngine;
[System.Serializable]
public class Duplicator : MonoBehaviour {

	void Start () {

	float posY = 0;
	int order = 100;
	bool c = false;

	for (int i=0; i<88; i++)
	{
		GameObject temp = Instantiate(gameObject, Vector3.zero, Quaternion.identity);
		order--;
		temp.name = "Line_" + order;
		// Removing the copy's Duplicator stops each clone from repeating the duplication in its
		// own Start.
		Destroy (temp.GetComponent<Duplicator>());
		RectTransform tempRect = temp.GetComponent<RectTransform>();
		c = !c;
		if (c == false) temp.GetComponent<UnityEngine.UI.Image>().color = new Color32(109, 109, 109, 64);
		tempRect.parent = GetComponent<RectTransform>().parent;
		Vector2 anchorMin = tempRect.anchorMin;
		// Strip i spans anchors 0.01·i to 0.01·(i+1), so the last, i = 87, covers 0.87–0.88; zero
		// offsets make it fill that band exactly.
		anchorMin.y = posY;
		tempRect.anchorMin = anchorMin;
		posY += 0.01f;
		Vector2 anchorMax = tempRect.anchorMax;
		anchorMax.y = posY;
		tempRect.anchorMax = anchorMax;
		tempRect.offsetMin = new Vector2 (0,0);
		tempRect.offsetMax = new Vector2 (0,0);
	}


	}

	void Update () 
	{
	}
}
