/*
 * Spawns an endless scrolling course each frame: a lower row that alternates between separate
 * platform prefabs with gaps and solid stretches of 8-unit plate segments, an upper sky row,
 * feathers above both, grass on each new platform and occasional obstacles on solid segments.
 * Update compares the right edge (Platform.limits) of the newest lower and sky platform with fixed
 * x thresholds, and Globals.distance with the start and length of the current solid run. platform
 * and skyPlatform must reference objects carrying a Platform component before the first Update,
 * since every frame reads them.
 */
using System;
using UnityEngine;
[Serializable]
public class PlatformGenerator : MonoBehaviour {
	/// <summary>
	/// Newest platform of the lower row; its limits decide when the next one spawns and where
	/// feathers go.
	/// </summary>
	public GameObject platform;
	public GameObject skyPlatform;
	/// <summary>
	/// x is fixed at 15 and y comes from Perlin noise each frame, giving heights of roughly -3 to
	/// 3.
	/// </summary>
	private Vector3 platformPos;
	/// <summary>
	/// Advances only in frames without a solid run, so all segments of one solid run share the same
	/// noise height.
	/// </summary>
	public float counter;
	public float skyCounter;
	private float skyPlatformHeight;
	/// <summary>
	/// Globals.distance value at which the next solid run is forced; rescheduled when a run ends.
	/// </summary>
	public float solidPlatformInterval;
	/// <summary>
	/// Distance a solid run lasts, measured from startSolidPlatformPos.
	/// </summary>
	public float solidPlatformLength;
	public bool solidPlatformFlag;
	/// <summary>
	/// Lets Update detect the frame a solid run begins, so the start distance is recorded only once
	/// per run.
	/// </summary>
	private bool oldSolidPlatformFlag;
	/// <summary>
	/// Last plate segment of the current run; null means the next segment is the first of a run and
	/// gets a left border.
	/// </summary>
	public GameObject oldPlateSegment;
	public int startSolidPlatformPos;
	/// <summary>
	/// Distance before which no new obstacle may be placed, keeping obstacles 20 to 39 distance
	/// units apart.
	/// </summary>
	public int nextObstaclePoint;
	public float featherTimer;
	public float featherInterval;
	public int featherCounter;
	public float skyFeatherTimer;
	public int skyFeatherCounter;
	/// <summary>
	/// With solidPlatformFlag already true the game opens with a solid run.
	/// </summary>
	public virtual void Start(){
		skyPlatformHeight = 12;
		solidPlatformInterval = UnityEngine.Random.Range(100, 300);
		// As long as this stays infinite, the end-of-run check below is never true, so the opening
		// run does not end by length.
		solidPlatformLength = float.PositiveInfinity;
		solidPlatformFlag = true;
	}
	public virtual void Update(){
		platformPos.x = 15;
		platformPos.y = ((UnityEngine.Mathf.PerlinNoise(counter / 250f, 0) * 6f) - 3f);
		if (UnityEngine.Input.GetKeyDown(KeyCode.P))solidPlatformFlag = true;
		// Once distance passes the scheduled interval the lower row switches to solid mode; after
		// a run ends the interval is pushed 100 to 299 units ahead.
		if ((Globals.distance > solidPlatformInterval))solidPlatformFlag = true;
		if ((!Globals.gameOver)){
			GameObject segment;
			float posY;
			Vector3 position;
			if (solidPlatformFlag){
				// True only in the first solid frame, because oldSolidPlatformFlag is set to match
				// right after.
				if ((oldSolidPlatformFlag != solidPlatformFlag)){
					startSolidPlatformPos = (int)Globals.distance;
					oldSolidPlatformFlag = solidPlatformFlag;
				}
				// First segment of a run: placed 7 units past the right edge of the current
				// platform, at the noise height, with a random one of four left borders at its
				// origin.
				if ((!oldPlateSegment)){
					GameObject border;
					float posX;
					segment = UnityEngine.Object.Instantiate(Globals.data.plateSegment, Vector3.zero, Quaternion.identity);
					segment.transform.parent = Globals.platformContainer.transform;
					posX = (((Platform)platform.GetComponent(typeof(Platform))).limits.right + 7f);
					position = segment.transform.position;
					position.x = posX;
					segment.transform.position = position;
					posY = platformPos.y;
					position = segment.transform.position;
					position.y = posY;
					segment.transform.position = position;
					oldPlateSegment = segment;
					platform = segment;
					border = UnityEngine.Object.Instantiate(Globals.data.plateSegmentBorderL[UnityEngine.Random.Range(0, 4)], Vector3.zero, Quaternion.identity);
					border.transform.parent = platform.transform;
					border.transform.localPosition = Vector3.zero;
					CreateGrass(((Platform)platform.GetComponent(typeof(Platform))), ((Platform)platform.GetComponent(typeof(Platform))).type);
				} else if (((oldPlateSegment.transform.position.x + 8) < (18 + Globals.worldOffset))){
					float posX;
					segment = UnityEngine.Object.Instantiate(Globals.data.plateSegment, Vector3.zero, Quaternion.identity);
					segment.transform.parent = Globals.platformContainer.transform;
					posX = (oldPlateSegment.transform.position.x + 8);
					position = segment.transform.position;
					position.x = posX;
					segment.transform.position = position;
					posY = platformPos.y;
					position = segment.transform.position;
					position.y = posY;
					segment.transform.position = position;
					oldPlateSegment = segment;
					platform = segment;
					CreateGrass(((Platform)platform.GetComponent(typeof(Platform))), ((Platform)platform.GetComponent(typeof(Platform))).type);
					// 30% chance per segment, only while at least 8 units of run remain and
					// distance has passed nextObstaclePoint.
					if ((((UnityEngine.Random.value > 0.7f) && ((Globals.distance + 8) < (startSolidPlatformPos + solidPlatformLength))) && (Globals.distance > nextObstaclePoint))){
						if ((Globals.gameState != State.menu) && (Globals.gameState != State.startAnim)){
							GameObject obstacle;
							obstacle = Globals.data.stone;
							// Probabilities work out to stone 50%, thorns 30% and saw 20%.
							if (UnityEngine.Random.value > 0.5f){
								obstacle = Globals.data.thorns;
								if (UnityEngine.Random.value > 0.6f){
									obstacle = Globals.data.saw;
								}
							}
							CreateObstacle(((Platform)platform.GetComponent(typeof(Platform))), obstacle);
							nextObstaclePoint = (int)(Globals.distance + UnityEngine.Random.Range(20, 40));
						}
					}
				}
				// End of run: a mirrored border at local x 8 closes the last segment, then the
				// next interval and length are each drawn from 100 to 299.
				if ((Globals.distance > (startSolidPlatformPos + solidPlatformLength))){
					GameObject border;
					Vector3 scale;
					border = UnityEngine.Object.Instantiate(Globals.data.plateSegmentBorderL[UnityEngine.Random.Range(0, 4)], Vector3.zero, Quaternion.identity);
					border.transform.parent = platform.transform;
					border.transform.localPosition = new Vector3(8, 0, 0);
					scale = border.transform.localScale;
					scale.x = -1;
					border.transform.localScale = scale;
					solidPlatformFlag = false;
					oldSolidPlatformFlag = false;
					solidPlatformInterval = (Globals.distance + UnityEngine.Random.Range(100, 300));
					solidPlatformLength = UnityEngine.Random.Range(100, 300);
					// Cleared so the next run starts with a fresh first segment and left border.
					oldPlateSegment = null;
				}
			} else {
				GameObject prefab;
				// Large or small with equal odds; past distance 1500 a further 15% roll replaces
				// either with a cracked platform.
				prefab = Globals.data.platformLarge[UnityEngine.Random.Range(0, 4)];
				if (UnityEngine.Random.value > 0.5f){
					prefab = Globals.data.platformSmall[UnityEngine.Random.Range(0, 4)];
				}
				if ((UnityEngine.Random.value > 0.85f) && Globals.distance > 1500){
					prefab = Globals.data.platformCracked[UnityEngine.Random.Range(0, 4)];
				}
				// A new platform spawns once the current one's right edge moves left of 14.
				if ((((Platform)platform.GetComponent(typeof(Platform))).limits.right < 14)){
					float posX;
					platform = UnityEngine.Object.Instantiate(prefab, platformPos, Quaternion.identity);
					// The gap grows with speed: at maxSpeed x falls in 21 to 23.5, at half speed
					// in 19 to 20.25.
					posX = 17 + ((UnityEngine.Random.Range(4f, 6.5f) * Globals.globalSpeed) / Globals.maxSpeed);
					position = platform.transform.position;
					position.x = posX;
					platform.transform.position = position;
					platform.transform.parent = Globals.platformContainer.transform;
					CreateGrass(((Platform)platform.GetComponent(typeof(Platform))), ((Platform)platform.GetComponent(typeof(Platform))).type);
				}
				counter++;
			}
			// Lower-row feathers, only while the game state is game.
			if ((UnityEngine.Time.time > featherTimer) && (Globals.gameState == State.game)){
				posY = (platform.transform.position.y + UnityEngine.Random.Range(0.4f, 3.6f));
				// When the platform does not span x 20, where feathers appear, and no solid run is
				// active, the feather sits a fixed 2.5 above the platform instead of at a random
				// height.
				if (((((Platform)platform.GetComponent(typeof(Platform))).limits.right < 20) || (((Platform)platform.GetComponent(typeof(Platform))).limits.left > 20))){
					if ((!solidPlatformFlag)){
						posY = (platform.transform.position.y + 2.5f);
					}
				}
				CreateFeather(new Vector2(20, posY));
				featherTimer = (UnityEngine.Time.time + UnityEngine.Random.Range(0.6f, 2.3f));
				// Delays below 0.7 s are shortened to 0.2 s, e.g. a roll of 0.65 gives the next
				// feather 0.2 s later.
				if ((featherTimer < (UnityEngine.Time.time + 0.7f))){
					featherTimer = (UnityEngine.Time.time + 0.2f);
				}
				featherCounter = featherCounter + 1;
			}
			// The sky row's noise input advances every non-gameOver frame, unlike counter.
			skyCounter++;
			if ((((Platform)skyPlatform.GetComponent(typeof(Platform))).limits.right < 14)){
				float gap;
				float posX;
				skyPlatform = UnityEngine.Object.Instantiate(Globals.data.platformSky[UnityEngine.Random.Range(0, 4)], new Vector3(15, 0, 0), Quaternion.identity);
				gap = 0;
				// 8% of sky platforms get an extra 10-unit gap.
				if (UnityEngine.Random.value > 0.92f){
					gap = 10;
				}
				posX = (18 + gap) + ((UnityEngine.Random.Range(4f, 6.5f) * Globals.globalSpeed) / Globals.maxSpeed);
				position = skyPlatform.transform.position;
				position.x = posX;
				skyPlatform.transform.position = position;
				// Sky height is 12 plus noise, so roughly 9 to 15.
				posY = (skyPlatformHeight + ((UnityEngine.Mathf.PerlinNoise(skyCounter / 180f, 0) * 6f) - 3f));
				position = skyPlatform.transform.position;
				position.y = posY;
				skyPlatform.transform.position = position;
				CreateGrass(((Platform)skyPlatform.GetComponent(typeof(Platform))), ((Platform)skyPlatform.GetComponent(typeof(Platform))).type);
			}
			if ((UnityEngine.Time.time > skyFeatherTimer) && (Globals.gameState == State.game)){
				posY = (skyPlatform.transform.position.y + UnityEngine.Random.Range(0.4f, 3.6f));
				// Unlike the lower row, the fixed 2.5 offset applies regardless of solid mode.
				if (((((Platform)skyPlatform.GetComponent(typeof(Platform))).limits.right < 20) || (((Platform)skyPlatform.GetComponent(typeof(Platform))).limits.left > 20))){
					posY = (skyPlatform.transform.position.y + 2.5f);
				}
				CreateFeather(new Vector2(20, posY));
				skyFeatherTimer = (UnityEngine.Time.time + UnityEngine.Random.Range(0.5f, 1.8f));
				// Same clamp as the lower row, with a 0.6 s threshold.
				if ((skyFeatherTimer < (UnityEngine.Time.time + 0.6f))){
					skyFeatherTimer = (UnityEngine.Time.time + 0.2f);
				}
				skyFeatherCounter = skyFeatherCounter + 1;
			}
		}
	}
	/// <summary>
	/// Instantiates at the origin and then sets x and y, so z stays 0.
	/// </summary>
	public virtual GameObject CreateFeather(Vector2 pos){
		GameObject obj;
		Vector3 position;
		obj = UnityEngine.Object.Instantiate(Globals.data.feather, Vector3.zero, Quaternion.identity);
		position = obj.transform.position;
		position.x = pos.x;
		obj.transform.position = position;
		position = obj.transform.position;
		position.y = pos.y;
		obj.transform.position = position;
		return obj;
	}
	public virtual void CreateObstacle(Platform platform, GameObject obstacle){
		GameObject obj;
		obj = UnityEngine.Object.Instantiate(obstacle, Vector3.zero, Quaternion.identity);
		obj.transform.parent = platform.transform;
		// Centred on the platform via half its length, at local z 0.5.
		obj.transform.localPosition = new Vector3((platform.length / 2), 0, 0.5f);
	}
	/// <summary>
	/// Lays grass in 2-unit slots along the platform: 4 slots for types 0, 3 and 4, otherwise 8.
	/// Each slot gets one of two line prefabs, and a bundle covers every seam where adjacent line
	/// types differ. Type 2 is cracked: pieces right of the fragment move with it and lines
	/// straddling its pivot are removed.
	/// </summary>
	public virtual void CreateGrass(Platform platform, int type){
		int count;
		int grassBundleLength;
		int previous;
		GameObject side;
		count = 8;
		if (((type == 0) || (type == 3)) || (type == 4)){
			count = 4;
		}
		grassBundleLength = Globals.data.grassBundle.Length;
		previous = 0;
		for (int i = 0; i < count; i++){
			GameObject line;
			int lineType;
			float size;
			lineType = 1;
			// lineType 0 with 55% chance, lineType 1 with 45%.
			if ((UnityEngine.Random.value > 0.45f)){
				lineType = 0;
			}
			line = UnityEngine.Object.Instantiate(Globals.data.grassLine[lineType], Vector3.zero, Quaternion.identity);
			line.transform.parent = platform.transform;
			// Slot i covers local x 2i to 2i+2, so its line sits at the centre, 2i+1.
			line.transform.localPosition = new Vector3((i * 2) + 1, 0, 0);
			if ((lineType == 1)){
				Vector3 scale;
				scale = line.transform.localScale;
				scale.x = Sys.RandomSign();
				line.transform.localScale = scale;
			}
			if ((type == 2)){
				// A line whose left edge is right of the fragment pivot is parented to the
				// fragment so it moves with it.
				if ((line.transform.position.x - 1) > platform.cracked.fragment.position.x){
					line.transform.parent = platform.cracked.fragment;
				}
				if (((line.transform.position.x - 1) < platform.cracked.fragment.position.x)){
					if ((line.transform.position.x + 1) > platform.cracked.fragment.position.x){
						UnityEngine.Object.Destroy(line);
						// Setting previous to 3 makes the next slot always count as a type change,
						// so a bundle covers the hole left by the destroyed line.
						previous = 3;
					}
				}
			}
			if ((i == 0)){
				previous = lineType;
			}
			// A bundle goes on the seam at local x 2i whenever this slot's type differs from the
			// one before.
			if (((i != 0) && (previous != lineType))){
				GameObject bundle;
				if ((type == 2)){
					// Near the crack, in local coordinates, the last bundle prefab is excluded
					// from then on by shortening the random range by one.
					if ((((i * 2) + 2) > platform.cracked.fragment.localPosition.x) && (((i * 2) - 2) < platform.cracked.fragment.localPosition.x)){
						previous = 3;
						grassBundleLength = Globals.data.grassBundle.Length - 1;
					}
				}
				bundle = UnityEngine.Object.Instantiate(Globals.data.grassBundle[UnityEngine.Random.Range(0, grassBundleLength)], Vector3.zero, Quaternion.identity);
				bundle.transform.parent = platform.transform;
				bundle.transform.localPosition = new Vector3(i * 2, 0, 0);
				previous = lineType;
				if ((type == 2)){
					if ((bundle.transform.position.x > platform.cracked.fragment.position.x)){
						bundle.transform.parent = platform.cracked.fragment;
					}
				}
			}
			// Left and right end pieces use the same prefab; the right one is mirrored by negative
			// x scale.
			side = Globals.data.grassBundleSideL;
			if ((i == 0)){
				GameObject sideL;
				sideL = UnityEngine.Object.Instantiate(side, Vector3.zero, Quaternion.identity);
				sideL.transform.parent = platform.transform;
				sideL.transform.localPosition = Vector3.zero;
				size = UnityEngine.Random.Range(0.8f, 1.1f);
				sideL.transform.localScale = new Vector3(size, size, 1);
			}
			if ((i == (count - 1))){
				GameObject sideR;
				sideR = UnityEngine.Object.Instantiate(side, Vector3.zero, Quaternion.identity);
				sideR.transform.parent = platform.transform;
				sideR.transform.localPosition = new Vector3(platform.length, 0, 0);
				size = UnityEngine.Random.Range(0.8f, 1.1f);
				sideR.transform.localScale = new Vector3((size * -1), size, 1);
				if ((type == 2)){
					sideR.transform.parent = platform.cracked.fragment;
				}
			}
		}
	}
	public virtual void CreateGrass2(Platform platform, int type){
		int count;
		bool[] hasLine;
		int grassBundleLength;
		bool open;
		float size;
		count = 8;
		if ((((type == 0) || (type == 3)))){
			count = 4;
		}
		hasLine = new bool[count];
		grassBundleLength = Globals.data.grassBundle.Length;
		for (int k = 0; k < count; k++){
			GameObject side;
			GameObject grass;
			if ((k == 0)){
				side = UnityEngine.Object.Instantiate(Globals.data.grassBundleSideL, Vector3.zero, Quaternion.identity);
				side.transform.parent = platform.transform;
				side.transform.localPosition = Vector3.zero;
				size = UnityEngine.Random.Range(0.8f, 1.1f);
				side.transform.localScale = new Vector3(size, size, 1);
			}
			if ((k == (count - 1))){
				side = UnityEngine.Object.Instantiate(Globals.data.grassBundleSideL, Vector3.zero, Quaternion.identity);
				side.transform.parent = platform.transform;
				side.transform.localPosition = new Vector3(platform.length, 0, 0);
				size = UnityEngine.Random.Range(0.8f, 1.1f);
				side.transform.localScale = new Vector3((size * -1), size, 1);
				if ((type == 2)){
					side.transform.parent = platform.cracked.fragment;
				}
			}
			if ((UnityEngine.Random.value > 0.45f)){
				grass = UnityEngine.Object.Instantiate(Globals.data.grassLine[0], Vector3.zero, Quaternion.identity);
				grass.transform.parent = platform.transform;
				grass.transform.localPosition = new Vector3((k * 2) + 1, 0, 0);
				hasLine[k] = true;
				if ((type == 2)){
					if (((grass.transform.position.x - 1) < platform.cracked.fragment.position.x)){
						if ((grass.transform.position.x + 1) > platform.cracked.fragment.position.x){
							UnityEngine.Object.Destroy(grass);
							hasLine[k] = false;
						}
					}
				}
			} else {
				Vector3 scale;
				grass = UnityEngine.Object.Instantiate(Globals.data.grassLine[1], Vector3.zero, Quaternion.identity);
				grass.transform.parent = platform.transform;
				grass.transform.localPosition = new Vector3((k * 2) + 1, 0, 0);
				scale = grass.transform.localScale;
				scale.x = Sys.RandomSign();
				grass.transform.localScale = scale;
				if ((type == 2)){
					if (((grass.transform.position.x - 1) < platform.cracked.fragment.position.x)){
						if ((grass.transform.position.x + 1) > platform.cracked.fragment.position.x){
							UnityEngine.Object.Destroy(grass);
						}
					}
				}
			}
			// Runs even for a line destroyed just above, since Destroy takes effect later.
			if ((type == 2)){
				if ((grass.transform.position.x > platform.cracked.fragment.position.x)){
					grass.transform.parent = platform.cracked.fragment;
				}
			}
		}
		// open tracks whether a run of line-0 slots is in progress.
		open = false;
		for (int k0 = 0; k0 < count; k0++){
			GameObject bundle;
			// A run starting at slot 0 gets no opening bundle because the left end piece is there;
			// e.g. hasLine T,T,F,T puts bundles at local x 4 and 6.
			if (((!open) && hasLine[k0])){
				if ((k0 != 0)){
					bundle = UnityEngine.Object.Instantiate(Globals.data.grassBundle[UnityEngine.Random.Range(0, grassBundleLength)], Vector3.zero, Quaternion.identity);
					bundle.transform.parent = platform.transform;
					bundle.transform.localPosition = new Vector3(k0 * 2, 0, 0);
					size = UnityEngine.Random.Range(0.8f, 1.1f);
					bundle.transform.localScale = new Vector3(size, size, 1);
					if ((type == 2)){
						if ((bundle.transform.position.x > platform.cracked.fragment.position.x)){
							bundle.transform.parent = platform.cracked.fragment;
						}
					}
				}
				open = true;
			}
			// Closes a run at the first slot without a line; a run reaching the last slot gets no
			// closing bundle.
			if ((open && !hasLine[k0])){
				bundle = UnityEngine.Object.Instantiate(Globals.data.grassBundle[UnityEngine.Random.Range(0, grassBundleLength)], Vector3.zero, Quaternion.identity);
				bundle.transform.parent = platform.transform;
				bundle.transform.localPosition = new Vector3(k0 * 2, 0, 0);
				size = UnityEngine.Random.Range(0.8f, 1.1f);
				bundle.transform.localScale = new Vector3(size, size, 1);
				open = false;
				if ((type == 2)){
					if ((bundle.transform.position.x > platform.cracked.fragment.position.x)){
						bundle.transform.parent = platform.cracked.fragment;
					}
				}
			}
		}
	}
}
