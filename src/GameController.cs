/*
 * Runs the game's life cycle on top of the shared Globals state: an intro fade, the scripted start
 * sequence that carries the camera from the menu area to the run, per-frame distance scoring,
 * pausing, and two near-identical teardown coroutines that send the world back to the menu.
 * StartGame sets startRun and enters State.game, and Update then scores from that start time until
 * gameOver is set. Score integrity is checked by hashing the score when pausing and comparing it
 * on resume and at the end, and by comparing the score with the distance the elapsed time allows.
 * After any failed check, Globals.regHash2 is overwritten and a fixed digest is stored under the
 * SystemHash2 preference.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[Serializable]
public class GameController : MonoBehaviour
{
	private float startTime;
	public GUIText gText;
	public Text distanceText;
	public Text menuDistanceText;
	private float starbatsTimer;
	/// <summary>
	/// Time at which the intro sequence ended and scoring began; both the distance formula and the
	/// end-of-run plausibility checks measure from it.
	/// </summary>
	private float startRun;
	
	public virtual void Start ()
	{
		// The start time is only taken when no game-over transition is in progress.
		if (!Globals.gameOver) {
			startTime = Time.time;
		}
		starbatsTimer = Time.time;
		StartCoroutine(StartFadeOut());
	}
	
	public virtual void Update ()
	{
		if (Globals.gameState == State.game && !Globals.gameOver) {
			// Distance grows linearly with time since the run began, e.g. 5 s at maxSpeed 10 gives
			// 50, and Ceil turns 12.3 into a score of 13.
			Globals.distance = (Time.time - startRun) * Globals.maxSpeed;
			Globals.score = (int) Mathf.Ceil(Globals.distance);
		}
		distanceText.text = Sys.NormalizeTextScore(Globals.score.ToString());
		// This timer is pushed 6 seconds ahead each time it lapses.
		if (Time.time > starbatsTimer) {
			starbatsTimer = Time.time + 6f;
		}
		if (Input.GetKeyDown(KeyCode.B)) {
			Bat.CreateBatsCloud(50, new Vector3(- 12.4f, 1.5f, 3), 0.3f);
		}
		if (Input.GetKeyDown(KeyCode.Z)) {
			Globals.distance = 3500;
		}
		if (Input.GetKeyDown(KeyCode.X)) {
			Globals.bestScore = 999999999;
		}
	}
	
	/// <summary>
	/// state true pauses and false resumes; timeScale and both animator speeds all take the same
	/// BoolToInt(!state) value, and the HUD is hidden while paused.
	/// </summary>
	public virtual void PauseGame (bool state)
	{
		Globals.gameState = State.paused;
		if (!state) {
			Globals.gameState = State.game;
		}
		Time.timeScale = Sys.BoolToInt(!state);
		((Animator) Globals.player.GetComponent(typeof(Animator))).speed = Sys.BoolToInt(!state);
		((Animator) Globals.playerWings.GetComponent(typeof(Animator))).speed = Sys.BoolToInt(!state);
		Globals.wingsBar.gameObject.SetActive(!state);
		Globals.distText.gameObject.SetActive(!state);
		if (state) {
			AudioListener.volume = 0f;
			menuDistanceText.text = Sys.NormalizeTextScore(Globals.score.ToString());
			// Remembers a digest of the score at pause time so that any change to the score while
			// paused shows up on resume or at the end of the game.
			Globals.scoreHashPause = MD5.MD5Sum(Globals.score.ToString() + "12WEF340ij23293@#90feD23f23f-AntiCheat");
		} else {
			AudioListener.volume = Globals.sound;
			// Recomputes the digest from the current score; a mismatch with the pause-time digest
			// triggers the flagging below.
			if (!Globals.scoreHashPause.Equals(MD5.MD5Sum(Globals.score.ToString() + "12WEF340ij23293@#90feD23f23f-AntiCheat"))) {
				Globals.regHash2 = "wqdqwdq";
				PlayerPrefs.SetString("SystemHash2", MD5.MD5Sum("f$h540923FGsckv230uj0f2eFKDTg$t43t4309i932#@R-RegSukaChiteryEbanye"));
			}
		}
	}
	
	public virtual void EndGameUI ()
	{
		// Uses the digest last stored by PauseGame(true), so a score changed since the last pause
		// is flagged here.
		if (!Globals.scoreHashPause.Equals(MD5.MD5Sum(Globals.score.ToString() + "12WEF340ij23293@#90feD23f23f-AntiCheat"))) {
			Globals.regHash2 = "wqdqwdq";
			PlayerPrefs.SetString("SystemHash2", MD5.MD5Sum("f$h540923FGsckv230uj0f2eFKDTg$t43t4309i932#@R-RegSukaChiteryEbanye"));
		}
		StartCoroutine(EndGame());
	}
	
	/// <summary>
	/// Called through EndGameUI; unlike GameOver it first undoes any pause and kills the player,
	/// then runs the same return-to-menu transition.
	/// </summary>
	public virtual IEnumerator EndGame ()
	{
		PauseGame(false);
		Globals.player.Kill();
		Globals.gameOver = true;
		Globals.globalSpeed = 0;
		StartCoroutine(Globals.water.Overtake());
		bool flag = false;
		float timer = Time.time;
		bool isEndedFlag = false;
		Globals.ambientMusic.enabled = true;
		Globals.player.Reset();
		ScrollBackground midScroll = (ScrollBackground) Globals.backgroundMid.GetComponent(typeof(ScrollBackground));
		// The score may exceed the time-based distance by at most 3000, e.g. 10 s at maxSpeed 20
		// allows 200, so a score of 3500 exceeds it by 3300 and is flagged.
		if (Globals.score - ((Time.time - startRun) * Globals.maxSpeed) > 3000) {
			Globals.regHash2 = "wqdqwdq";
			PlayerPrefs.SetString("SystemHash2", MD5.MD5Sum("f$h540923FGsckv230uj0f2eFKDTg$t43t4309i932#@R-RegSukaChiteryEbanye"));
		}
		Globals.gameMenu.SaveScore();
		// Polls each frame: the teardown block runs once when the water reports isEnded, then the
		// following frames fade the overlay out.
		while (!flag) {
			if (!isEndedFlag && Globals.water.isEnded) {
				isEndedFlag = true;
				timer = Time.time;
				// Transform.position returns a copy of the Vector3, so each axis is changed on a
				// local and assigned back.
				Vector3 camPos = Camera.main.transform.position;
				camPos.x = -20;
				Camera.main.transform.position = camPos;
				camPos = Camera.main.transform.position;
				camPos.y = 0.3916386f;
				Camera.main.transform.position = camPos;
				UpdateCamera cam = (UpdateCamera) Camera.main.GetComponent(typeof(UpdateCamera));
				cam.player = Globals.player.gameObject;
				Globals.worldOffset = -20;
				// The menu scenery is spawned at x = -20, matching the camera and worldOffset, and
				// its last segment is handed to the platform generator so ground continues from
				// it.
				GameObject mainMenuObj = (GameObject) Instantiate(Globals.data.mainMenuObjects, new Vector3(-20, 0, 0), Quaternion.identity);
				Vector3 waterPos = Globals.water.transform.position;
				waterPos.x = -30;
				Globals.water.transform.position = waterPos;
				Globals.water.isStarted = false;
				Globals.water.isEnded = false;
				Globals.water.GetComponent<AudioSource>().volume = 0f;
				Globals.platformGen.solidPlatformFlag = true;
				// An infinite solid length keeps the generator laying flat ground while in the
				// menu, until StartGame sets it back to 0.
				Globals.platformGen.solidPlatformLength = Mathf.Infinity;
				Globals.platformGen.oldPlateSegment = ((MainMenuObjects) mainMenuObj.GetComponent(typeof(MainMenuObjects))).lastSegment;
				Globals.platformGen.counter = 0;
				Globals.platformGen.skyCounter = 0;
				Globals.platformGen.featherTimer = 0f;
				Globals.platformGen.featherInterval = 0;
				Globals.platformGen.featherCounter = 0;
				Globals.platformGen.skyFeatherTimer = 0f;
				Globals.platformGen.skyFeatherCounter = 0;
				Globals.wingsBar.gameObject.SetActive(false);
				Globals.distText.gameObject.SetActive(false);
				var enumerator = (Globals.platformContainer.transform).GetEnumerator();
				// Destroy is deferred to the end of the frame, so the children stay in place while
				// this loop walks them.
				while (enumerator.MoveNext()) {
					Transform child = (Transform) enumerator.Current;
					Destroy(child.gameObject);
				}
				Globals.gameState = State.menu;
				Globals.player.transform.position = new Vector3(-3.75f, 0.3798665f, 0f);
				if (Globals.ragdoll) {
					Destroy(Globals.ragdoll.gameObject);
				}
				Globals.mainScreenScores.UpdateMainScreenScores();
				Globals.menuScreen.SetActive(true);
				Globals.gameMenu.MainScreenShow();
				Globals.globalSpeed = Globals.menuSpeed;
				Globals.gameOver = false;
				Bat.DestroyAllBats();
				Feather.DestroyAllFeathers();
				// The event system stays off while the overlay fades so menu input is ignored
				// until the fade ends.
				Globals.eventSys.SetActive(false);
			}
			if (isEndedFlag) {
				// Doubling the elapsed time makes the fade last half a second; val passes 1 at 0.5
				// s, which ends the loop.
				float val = (Time.time - timer) * 2f;
				Globals.transitPlane.enabled = true;
				float alpha = Mathf.Lerp(1f, 0f, val);
				Color planeColor = Globals.transitPlane.color;
				planeColor.a = alpha;
				Globals.transitPlane.color = planeColor;
				Globals.ambientMusic.volume = Mathf.Lerp(0f, 1f, val);
				if (val > 1f) {
					Globals.transitPlane.enabled = false;
					flag = true;
				}
			}
			yield return null;
		}
		Globals.eventSys.SetActive(true);
		midScroll.forced = true;
		midScroll.forcedSpeed = 0.16f;
	}
	
	/// <summary>
	/// Same transition as EndGame, but without killing the player or resuming from pause; it also
	/// resets the water and zeroes the player's velocity before returning to the menu position.
	/// </summary>
	public virtual IEnumerator GameOver ()
	{
		Globals.gameOver = true;
		Globals.globalSpeed = 0;
		StartCoroutine(Globals.water.Overtake());
		bool flag = false;
		float timer = Time.time;
		bool isEndedFlag = false;
		ScrollBackground midScroll = (ScrollBackground) Globals.backgroundMid.GetComponent(typeof(ScrollBackground));
		Globals.ambientMusic.enabled = true;
		if (Globals.score - ((Time.time - startRun) * Globals.maxSpeed) > 3000) {
			Globals.regHash2 = "wqdqwdq";
			PlayerPrefs.SetString("SystemHash2", MD5.MD5Sum("f$h540923FGsckv230uj0f2eFKDTg$t43t4309i932#@R-RegSukaChiteryEbanye"));
		}
		Globals.gameMenu.SaveScore();
		Globals.player.Reset();
		while (!flag) {
			if (!isEndedFlag && Globals.water.isEnded) {
				isEndedFlag = true;
				print("isEndedFlag  :  " + isEndedFlag);
				timer = Time.time;
				Vector3 camPos = Camera.main.transform.position;
				camPos.x = -20;
				Camera.main.transform.position = camPos;
				camPos = Camera.main.transform.position;
				camPos.y = 0.3916386f;
				Camera.main.transform.position = camPos;
				UpdateCamera cam = (UpdateCamera) Camera.main.GetComponent(typeof(UpdateCamera));
				cam.player = Globals.player.gameObject;
				Globals.worldOffset = -20;
				GameObject mainMenuObj = (GameObject) Instantiate(Globals.data.mainMenuObjects, new Vector3(-20, 0, 0), Quaternion.identity);
				Vector3 waterPos = Globals.water.transform.position;
				waterPos.x = -30;
				Globals.water.transform.position = waterPos;
				Globals.water.isStarted = false;
				Globals.water.isEnded = false;
				Globals.water.GetComponent<AudioSource>().volume = 0f;
				// Unlike EndGame, the water is also reset here.
				Globals.water.Reset();
				Globals.platformGen.solidPlatformFlag = true;
				Globals.platformGen.solidPlatformLength = Mathf.Infinity;
				Globals.platformGen.oldPlateSegment = ((MainMenuObjects) mainMenuObj.GetComponent(typeof(MainMenuObjects))).lastSegment;
				Globals.platformGen.counter = 0;
				Globals.platformGen.skyCounter = 0;
				Globals.platformGen.featherTimer = 0f;
				Globals.platformGen.featherInterval = 0;
				Globals.platformGen.featherCounter = 0;
				Globals.platformGen.skyFeatherTimer = 0f;
				Globals.platformGen.skyFeatherCounter = 0;
				Globals.wingsBar.gameObject.SetActive(false);
				Globals.distText.gameObject.SetActive(false);
				var enumerator = (Globals.platformContainer.transform).GetEnumerator();
				while (enumerator.MoveNext()) {
					var child = (Transform) enumerator.Current;
					Destroy(child.gameObject);
				}
				Globals.gameState = State.menu;
				Globals.player.transform.position = new Vector3(-3.75f, 0.3798665f, 0f);
				((Rigidbody2D) Globals.player.GetComponent(typeof(Rigidbody2D))).velocity = Vector2.zero;
				if (Globals.ragdoll) {
					Destroy(Globals.ragdoll.gameObject);
				}
				Globals.mainScreenScores.UpdateMainScreenScores();
				Globals.menuScreen.SetActive(true);
				Globals.gameMenu.MainScreenShow();
				Globals.globalSpeed = Globals.menuSpeed;
				Globals.gameOver = false;
				Bat.DestroyAllBats();
				Feather.DestroyAllFeathers();
				Globals.eventSys.SetActive(false);
			}
			if (isEndedFlag) {
				float val = (Time.time - timer) * 2f;
				Globals.transitPlane.enabled = true;
				float alpha = Mathf.Lerp(1f, 0f, val);
				Color planeColor = Globals.transitPlane.color;
				planeColor.a = alpha;
				Globals.transitPlane.color = planeColor;
				Globals.ambientMusic.volume = Mathf.Lerp(0f, 1f, val);
				if (val > 1f) {
					Globals.transitPlane.enabled = false;
					flag = true;
				}
			}
			yield return null;
		}
		Globals.eventSys.SetActive(true);
		midScroll.forced = true;
		midScroll.forcedSpeed = 0.16f;
	}
	
	public virtual void StartGameUI ()
	{
		StartCoroutine(StartGame());
	}
	
	/// <summary>
	/// A timed intro driven by seconds since the call: the camera and worldOffset slide from -20 to
	/// 0 during the first second, bats spawn once after 2 s, scrolling stops after 2.8 s, and after
	/// 4 s the speed ramps up to maxSpeed.
	/// </summary>
	public virtual IEnumerator StartGame ()
	{
		((Rigidbody2D) Globals.player.GetComponent(typeof(Rigidbody2D))).isKinematic = false;
		((Animator) Globals.player.GetComponent(typeof(Animator))).enabled = true;
		((Animator) Globals.player.GetComponent(typeof(Animator))).SetBool("reset", true);
		Globals.globalSpeed = Globals.menuSpeed;
		Globals.distance = 0;
		Globals.gameState = State.startAnim;
		ScrollBackground smokeScroll = (ScrollBackground) Globals.smokePlane.GetComponent(typeof(ScrollBackground));
		ScrollBackground midScroll = (ScrollBackground) Globals.backgroundMid.GetComponent(typeof(ScrollBackground));
		smokeScroll.forced = false;
		bool flag = false;
		float timer = Time.time;
		bool batsFlag = false;
		while (!flag) {
			float val = Time.time - timer;
			// The sequence ends only after 4.2 s and once the water reports it has started, so it
			// can last longer if the water is slow.
			if (val > 4.2f && Globals.water.isStarted) {
				flag = true;
			}
			if (val > 0f) {
				smokeScroll.forced = true;
				smokeScroll.forcedSpeed = 10f;
			}
			if (val > 2f && !batsFlag) {
				batsFlag = true;
				Bat.Reset();
				Bat.CreateBatsCloud(50, new Vector3(- 12.4f, 1.5f, 3), 0.3f);
			}
			// This branch still runs after 4 s, but the block below comes later and overwrites
			// globalSpeed with its ramp value.
			if (val > 2.8f) {
				smokeScroll.forcedSpeed = 5f;
				Globals.globalSpeed = 0;
				midScroll.forcedSpeed = 0;
				Globals.player.StopFootSound();
				((Animator) Globals.player.GetComponent(typeof(Animator))).SetBool("reset", false);
			}
			if (val > 4f) {
				Globals.water.BringCloser();
				// (val - 4) * 5 reaches 1 at 4.2 s, so the speed rises from menuSpeed to maxSpeed
				// over 0.2 s.
				Globals.globalSpeed = Mathf.Lerp(Globals.menuSpeed, Globals.maxSpeed, (val - 4f) * 5f);
				midScroll.forced = false;
				smokeScroll.forced = false;
			} else if (val < 2.8f) {
				midScroll.forcedSpeed = 0.16f;
				// The middle background scrolls fast (3) for the first second, then at 0.16 until
				// 2.8 s.
				if (val < 1f) {
					midScroll.forcedSpeed = 3;
				}
			}
			float cameraX = Mathf.Lerp(-20, 0, val);
			Vector3 cameraPos = Camera.main.transform.position;
			cameraPos.x = cameraX;
			Camera.main.transform.position = cameraPos;
			// Music fades from full to silent over the first half second.
			Globals.ambientMusic.volume = Mathf.Lerp(1, 0, val * 2);
			Globals.worldOffset = Mathf.Lerp(-20, 0, val);
			yield return null;
		}
		Globals.player.PlayFootSound();
		((UpdateCamera) Camera.main.GetComponent(typeof(UpdateCamera))).UpdateXOffset();
		Globals.gameState = State.game;
		// Scoring counts from here, so intro time adds nothing to the distance.
		startRun = Time.time;
		Globals.globalSpeed = Globals.maxSpeed;
		Globals.ambientMusic.enabled = false;
		// Zero length ends the menu's infinite floor; int Random.Range excludes its upper bound,
		// so the next interval is 100 to 299.
		Globals.platformGen.solidPlatformLength = 0;
		Globals.platformGen.solidPlatformInterval = UnityEngine.Random.Range(100, 300);
		Globals.platformGen.startSolidPlatformPos = 0;
		Globals.platformGen.nextObstaclePoint = 0;
		Globals.wingsBar.Reset();
		Globals.wingsBar.gameObject.SetActive(true);
		Globals.distText.gameObject.SetActive(true);
		midScroll.forced = false;
	}
	
	/// <summary>
	/// Fades the transition overlay from opaque to clear over one second of Time.time, then
	/// disables it.
	/// </summary>
	public virtual IEnumerator StartFadeOut ()
	{
		bool flag = false;
		float timer = Time.time;
		while (!flag) {
			float val = Time.time - timer;
			
			Globals.transitPlane.enabled = true;
			float alpha = Mathf.Lerp(1f, 0f, val);
			Color planeColor = Globals.transitPlane.color;
			planeColor.a = alpha;
			Globals.transitPlane.color = planeColor;
			if (val > 1f) {
				Globals.transitPlane.enabled = false;
				flag = true;
			}
			yield return null;
		}
	}
}
