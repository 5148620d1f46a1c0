/*
 * Counts frames over intervals of updateInterval real seconds and shows the resulting rate, to two
 * decimals, in the attached GUIText.
 */
using UnityEngine;
[System.Serializable]
public class Fps : MonoBehaviour {

		public float updateInterval = 0.5f;
 
		private double lastInterval; // Last interval end time
		private int frames = 0; // Frames over current interval
		private float fps; // Current FPS

		void Start () {
		
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;

		}
		
		void Update () {
		
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if( timeNow > lastInterval + updateInterval )
		{
			// E.g. 31 frames in 0.52 s gives about 59.6 fps; realtimeSinceStartup keeps the timing
			// independent of timeScale.
			fps = (float)(frames / ( timeNow - lastInterval ));
			frames = 0;
			lastInterval = timeNow;
		}

		}
		
		void OnGUI () {
	
		GetComponent<GUIText>().text = "Fps: " + fps.ToString("f2");
	
		}
}
