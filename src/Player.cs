/*
 * Drives the runner character. Each frame it records the limb transforms, casts three short 2D
 * rays to detect landing or a fatal hit, and turns up-arrow, space or left-click into a jump,
 * double jump or wing flight. It also pulls the body back toward a fixed x. The counter jumpState
 * feeds both the physics and the Animator, and flight draws on the shared Globals.wingsBar. The
 * Kill methods replace the character with a ragdoll prefab seeded from the latest limb record,
 * then start the controller's GameOver coroutine. PlayerWings watches the isSpread flag that
 * Player sets and fades the wing sound in or out.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Start fills animator, animatorWings and data, and Update uses them every frame, so Start must
/// have run first; wings, spine, neck, head and all limb fields must be assigned in the scene or
/// Update throws.
/// </summary>
[Serializable]
public class Player : MonoBehaviour 
{
	
	// ═════════════════════════════ VARIABLES ═════════════════════
	// ─────────────────────── GAME ───────────────────────
	public GUIText gText;	
	public ContactPoint2D[] points;
		
	// ──────────────────────── SURFACE ───────────────────────
	public GameObject wings;

	// ─────────────── GROUPS ───────────────
	public GameObject ass;
	/// <summary>
	/// Start uses spine to compute wingsOffsetPos, while Update pins the wings to neck.
	/// </summary>
	public GameObject spine;
	public GameObject neck;
	
	public GameObject head;
	public GameObject shoulderL;
	public GameObject shoulderR;
	public GameObject forearmL;
	public GameObject forearmR;
	
	public GameObject thighL;
	public GameObject thighR;
	public GameObject legL;
	public GameObject legR;
	public GameObject footL;
	public GameObject footR;
	
	/// <summary>
	/// Limits all three rays in Update to these layers, so only colliders on them can land the
	/// player or kill it.
	/// </summary>
	public LayerMask layerMask;
	
	// ────────────────────── SOUNDS ───────────────────────
	public AudioSource jumpAsrc;

	// ═══════════════════════ STATIC VARIABLES ════════════════════════
	// DATA
	private Data data;

	// view
	private float playerPos;

	// jump
	private int jumpState;
	
	// for render wings
	private Vector3 wingsOffsetPos;
	
	// ray cast
	[NonSerialized]
	public static Vector3 position; 			// player position
	/// <summary>
	/// isGrounded and isInAir are set as a pair, so at most one is true; the Old fields are only
	/// declared here.
	/// </summary>
	private bool isGrounded;						// isGrounded flag
	private bool isGroundedOld;					// previous isGrounded flag
	private bool isInAir;							// isInAir flag
	private bool isInAirOld;						// previous isInAir flag
	private bool takeOff;						// take off flag
	
	// wings fly
	private bool flyFlag;						// fly flag
	/// <summary>
	/// Holds Time.time at the moment wings spread; Update lerps the climb speed from it.
	/// </summary>
	private float flyTimer;						// fly timer
	
	// ── RAGDOLL 	── //
	public BodyInfo bodyInfo;
	

	// ANIMATOR
	private Animator animator;
	private Animator animatorWings;

	// ─────────────────────────────── START ───────────────────────────────
	public virtual void Start()
	{
		// init variables
		playerPos = -4.5f;
		// playerPos is the x the body is steered back to each frame; jumpState counts presses
		// since the last landing (0 to 3).
		jumpState = 0;
		
		// init wings offset position
		wingsOffsetPos = spine.transform.position - wings.transform.position;

		// get data
		data = (Data) GameObject.Find("MainController").GetComponent(typeof(Data));
		
		// init animator
		animator = GetComponent<Animator>(); 
		// The wings object needs its own Animator, because the hidewings and fly parameters are
		// set on both animators together.
		animatorWings = wings.GetComponent<Animator>(); 
		
		
	}
	
	
	// ──────────────────────────── UPDATE ─────────────────────────────
	public virtual void Update()
	{
		// ─── BODY CURRENT INFO START ───
		// Set body part info
		bodyInfo.ass.Set(ass.transform);
		// Refreshed every frame before anything else, so a Kill in this frame or a later one seeds
		// the ragdoll from the most recent pose.
		bodyInfo.spine.Set(spine.transform);
		bodyInfo.head.Set(head.transform);
		
		bodyInfo.shoulderL.Set(shoulderL.transform);
		bodyInfo.shoulderR.Set(shoulderR.transform);
		bodyInfo.forearmL.Set(forearmL.transform);
		bodyInfo.forearmR.Set(forearmR.transform);
		
		bodyInfo.thighL.Set(thighL.transform);
		bodyInfo.thighR.Set(thighR.transform);
		bodyInfo.legL.Set(legL.transform);
		bodyInfo.legR.Set(legR.transform);
		bodyInfo.footL.Set(footL.transform);
		bodyInfo.footR.Set(footR.transform);
		// ─── BODY CURRENT INFO END ───
		
		// Set player vars
		position = ass.transform.position;

		// ─────── WINGS ───────
		wings.transform.position = neck.transform.position;
		// Keeps the wings' x and y tilt and sets only z, following the neck's rotation plus 90
		// degrees.
		wings.transform.eulerAngles = new Vector3(wings.transform.eulerAngles.x, wings.transform.eulerAngles.y, neck.transform.eulerAngles.z + 90);

		// for ray cast
		float smallRay = 0.8f;
		float smallRayDown = 0.3f;
		float headRay = 0.4f;
		
		// The down ray starts 1.12 ahead of the body and reaches 0.8 below it; the forward ray
		// starts 0.2 lower and reaches 0.3 ahead; the head ray reaches 0.4 ahead of the head.
		RaycastHit2D hitDown = Physics2D.Raycast(transform.position + new Vector3(1.12f, 0, 0), -Vector2.up, smallRay, layerMask);
		RaycastHit2D hitLeft = Physics2D.Raycast(transform.position + new Vector3(1.0f, -0.2f, 0), Vector2.right, smallRayDown, layerMask);
		RaycastHit2D hitHeadRay = Physics2D.Raycast(head.transform.position, Vector2.right, headRay, layerMask);
		
		// These flags live for one frame only; the input flags stay false unless the state is
		// game, so other states get no jumps.
		bool landingFlag = false; // falg of landing
		bool fallFlag = false; // flag of fall
		bool isMouseHeld = false; // flag when mouse held
		bool isMouseDown = false; // flag when mouse down
		bool isMouseUp = false; // flag when mouse up
		bool zRaycast = false;
		
		// Once the game is over, nothing below runs, so the rigidbody is no longer steered,
		// snapped or given jump forces.
		if (!Globals.gameOver)
		{
			if(Globals.gameState == State.game)
			{
				// ──────────────── USER INPUT ──────────────────
				// down
				if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
					isMouseDown = true;
				
				// held
				if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Space) || Input.GetMouseButton(0))
				{
					isMouseHeld = true;
				}
				
				// up
				
				if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.Space) || Input.GetMouseButtonUp(0))
				{
					isMouseUp = true;
				}
				
			}
				
			
			if (jumpState == 3 && flyFlag)
				zRaycast = false;


			// vertical ray
			if (hitDown.collider != null  && !zRaycast)	// if collider is NOT null
			{						
				// Snapping only when not rising lets a jump pass up through a surface the down ray
				// already touches.
				if (GetComponent<Rigidbody2D>().velocity.y <= 0)
				{
					Vector2 landVelocity = GetComponent<Rigidbody2D>().velocity;
					landVelocity.y = 0;
					GetComponent<Rigidbody2D>().velocity = landVelocity;
					
					Vector2 landPosition = GetComponent<Rigidbody2D>().position;
					// Puts the body 0.6 above the hit point; this replaces gravity while standing,
					// since vertical speed was just zeroed.
					landPosition.y = hitDown.point.y + 0.6f;
					GetComponent<Rigidbody2D>().position = landPosition;
					
					// landingFlag is raised only on the frame the player goes from air to ground,
					// so the landing sound plays once per touchdown.
					if (!isGrounded)	// if object was in the air
					{
						isGrounded = true;
						isInAir = false;
						
						landingFlag = true;
					}
				}
				
			}else // if ray not collides with anything - player are floating in air
			{									
				// Any frame without ground clears takeOff, and fallFlag fires once on leaving the
				// ground, which stops the footstep sound below.
				takeOff = false;	
				
				if (!isInAir)	// if object wasn't in the air	
				{
					
					isInAir = true;
					isGrounded = false;
					
					fallFlag = true;
				}
			}
			
			
			// horisontal down ray
			if (hitLeft.collider != null || hitHeadRay.collider != null)	
				if (!zRaycast)
				{
					// A hit ahead of the feet or head plays the impact on its own temporary
					// object, then calls Kill.
					StartCoroutine(PlaySoundOnce(Globals.data.stoneImpact, 0.7f));
					Kill();
				}
			
			
			// ─── DRAW RAY ─── for debug 
			UnityEngine.Debug.DrawRay(transform.position + new Vector3(1.12f, 0, 0), -Vector3.up * smallRay, Color.green);
			// Editor-only gizmos drawing the same three rays with the same origins and lengths as
			// the casts above.
			UnityEngine.Debug.DrawRay(transform.position + new Vector3(1.0f, -0.2f, 0), Vector3.right * smallRayDown, Color.red);
			UnityEngine.Debug.DrawRay(head.transform.position, Vector3.right * headRay, Color.red);
	
			// >>>>>>>>>>>>>>>>>>>>>> Animation switching <<<<<<<<<<<<<<<<<<<<<<<
									
					
				// switch animations off
			animator.SetBool("landing", false); 	
			// All three bools are cleared each frame and set again below, so they hold true only
			// while their condition lasts.
			animator.SetBool("fall", false);
			animator.SetBool("jump", false);
			
			
			// ─────── landing ───────
			if (landingFlag)	// landing
			{			
				// Landing resets the Animator's jump counter to 0 along with the script's
				// jumpState.
				animator.SetInteger("jumpState", 0);
				animator.SetBool("landing", true);
				
				if(Globals.gameState == State.game)
				{
				}
				
				// play foot sound
				PlayFootSound();
				
				// if not jumping
				if (GetComponent<Rigidbody2D>().velocity.y <= 0) 
					jumpState = 0;
			}
			
			// fall
			if (fallFlag)	// fall
				GetComponent<AudioSource>().Stop(); // stop foot sound
			
			
			// isGrounded
			if (isGrounded && jumpState == 0)
				animator.SetBool("landing", true);
				
			// isInAir
			if (isInAir)
			{
				// Falling without a jump (jumpState 0, e.g. running off an edge) uses the fall
				// animation; a jump keeps the jump animation.
				if (jumpState == 0)
					animator.SetBool("fall", true);
					
			
				if (GetComponent<Rigidbody2D>().velocity.y <= 0)
				{
					
				}
				
			}
			
			
			// normal jump
			if (isMouseDown)
			{
				// Pressing from jumpState 0 or 1 zeroes vertical speed before the same 6000 upward
				// force, so a double jump is as strong however fast the player was falling.
				takeOff = true;
				
				if (jumpState == 0)
				{
					// offset speed
					Vector2 jumpVelocity = GetComponent<Rigidbody2D>().velocity;
					jumpVelocity.y = 0;
					GetComponent<Rigidbody2D>().velocity = jumpVelocity;
			
					// IMPULSE
					GetComponent<Rigidbody2D>().AddForce (new Vector3(0, 6000, 0));
					
					// jump sound
					PlayJumpSound();
				}
				
				
				if (jumpState == 1)
				{
					// offset speed
					Vector2 doubleJumpVelocity = GetComponent<Rigidbody2D>().velocity;
					doubleJumpVelocity.y = 0;
					GetComponent<Rigidbody2D>().velocity = doubleJumpVelocity;
			
					// IMPULSE
					GetComponent<Rigidbody2D>().AddForce (new Vector3(0, 6000, 0));
					
					// jump sound
					PlayJumpSound();
				}
				
				
				// The third press spreads the wings only if the bar is above its threshold;
				// jumpState still goes to 3 either way, so a fourth press does nothing new.
				if (jumpState == 2 || jumpState == 3)
				{
					// check wings energy
					if (Globals.wingsBar.fill > Globals.wingsBar.fillThreshold)
					{
						// spread wings
						animator.SetBool("hidewings", false);
						animatorWings.SetBool("hidewings", false);
						animator.SetBool("fly", true);
						animatorWings.SetBool("fly", true);
						
						Globals.playerWings.isSpread = true;	
						
						// flyToy
						flyFlag = true;
						// Recording the time here restarts the climb curve in the flying block for
						// each new spread.
						flyTimer = Time.time;
					}
					
				}
				
				// animations
				animator.SetBool("jump", true);
				
				// jump muting bg
				StartCoroutine(Globals.water.JumpMuting());
				
				// jump state
				jumpState++;
				
				// Example: presses go 0→1 (jump), 1→2 (double jump), 2→3 (wings), and later
				// presses stay at 3 until landing sets 0.
				if (jumpState > 3)
					jumpState = 3;

				animator.SetInteger("jumpState", jumpState);
			}
			
			// An emptied bar is treated like a release, so the wings fold through the same path as
			// letting go.
			if (Globals.wingsBar.isEmptyOnce)
			{
				isMouseUp = true;
			}
			
			// flying
			if (isMouseHeld && Globals.wingsBar.fill > 0 && flyFlag) 
			{
				
				// Flight needs the button held, fuel above zero, an active spread and jumpState 3;
				// gravity drops to 1 while it lasts.
				if (jumpState == 3)
				{
					
					GetComponent<Rigidbody2D>().gravityScale = 1.0f;
					
					// FLY!
					if (transform.position.y < 20f)
					{
						Vector2 flyVelocity = GetComponent<Rigidbody2D>().velocity;
						// Mathf.Lerp clamps its factor to 0..1, so climb speed is 8 at spread, 6
						// after half a second and 4 from one second on; below y 20 only, as a
						// ceiling.
						flyVelocity.y = Mathf.Lerp(8, 4, (Time.time - flyTimer) * 1.0f);
						GetComponent<Rigidbody2D>().velocity = flyVelocity;
					}
		
					// decrease wings bar
					Globals.wingsBar.fill -= 0.3f * Time.deltaTime;
					
				}
				
			}
			// if mouse up or paused
			else if ((isMouseUp|| Globals.gameState == State.paused)) 
			{
					
				// Releasing or pausing brings gravity back to 3, the same value Reset uses, so the
				// fall after flight is faster than the climb.
				GetComponent<Rigidbody2D>().gravityScale = 3.0f;
				
			}
			
			
			
			
				
			// if mouse up or paused
			if (isMouseUp|| Globals.gameState == State.paused)
			{
				// Folding only happens from jumpState 3; the jump count is left alone, so another
				// press after folding can spread again.
				if (jumpState == 3)
				{
					// hide wings
					animator.SetBool("hidewings", true);
					animatorWings.SetBool("hidewings", true);
					animator.SetBool("fly", false);
					animatorWings.SetBool("fly", false);
					
					Globals.playerWings.isSpread = false;
					
					// flyToy
					flyFlag = false;
				}
				
			}
				
			// offset horizontal position 
			Vector2 offsetVelocity = GetComponent<Rigidbody2D>().velocity;
			// Sets horizontal speed to the distance from playerPos: at x -5.5 it is +1, at x -3.5
			// it is -1, pulling the body back toward -4.5.
			offsetVelocity.x = playerPos - transform.position.x;
			GetComponent<Rigidbody2D>().velocity = offsetVelocity;
			
			
			
			
			//		────── DEBUG KILLER ──────

			if (Input.GetKeyDown(KeyCode.R))
			{
				
				// Debug key R ends the run directly and, unlike Kill, does not check
				// Globals.gameOver first.
				SwitchOnRagdoll(bodyInfo);
				StartCoroutine(Globals.controller.GameOver());
			}

		}
		
	} // UPDATE
	
	

	// ═══════════════════════════ PLAY SOUNDS ══════════════════════════════════
	public virtual void PlayFootSound()
	{
		// Plays in game and startAnim states only while grounded; PlayFootSound comes after
		// isGrounded is set on landing, so the check passes then.
		if (Globals.gameState == State.game || Globals.gameState == State.startAnim)
			if (isGrounded && !Globals.gameOver )
			{
				GetComponent<AudioSource>().volume = 0.2f;
				GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				GetComponent<AudioSource>().clip = Globals.data.footstepGrassRun;
				GetComponent<AudioSource>().Play();
			}
	}
	
	
	public virtual void PlayJumpSound()
	{
		if (Globals.gameState == State.game)
			if (!Globals.gameOver )
			{
				// Uses the AudioSource on jumpAsrc's object, at a random pitch between 0.9 and 1.1
				// so repeated jumps differ.
				jumpAsrc.GetComponent<AudioSource>().volume = 0.6f;
				jumpAsrc.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				jumpAsrc.GetComponent<AudioSource>().clip = Globals.data.jump;
				jumpAsrc.GetComponent<AudioSource>().Play();
			}
	}
	
	// ═══════════════════════════ STOP SOUNDS ══════════════════════════════════
	public virtual void StopFootSound()
	{
		GetComponent<AudioSource>().Stop();
	}
	
	
	// ══════════════ EXTERNAL FUNCTIONS ══════════════════
	// ───────────────────────── PLAY SOUND ONCE ───────────────────────
	public virtual IEnumerator PlaySoundOnce(AudioClip clip, float vol)
	{
		// The clip plays on a new object at the player's position, so it does not replace the clip
		// on the player's own footstep source.
		GameObject go = new GameObject();
		go.transform.position = transform.position;
		AudioSource goASrc = (AudioSource) go.AddComponent(typeof(AudioSource));
		go.name = "PlayerSound";
		
		goASrc.volume = vol;
		goASrc.clip = clip;
		goASrc.loop = false;
		goASrc.Play();
		
		// Waits one frame at a time until the clip ends, then destroys the temporary object.
		while (goASrc.isPlaying)
		{
			yield return null;
		}

		Destroy(go);
	}
	// ───────────────────────── SET GLOBAL SPEED ───────────────────────
	public virtual void  SetGlobalSpeed(float speed)
	{
		// Only writes Globals.worldOffset; nothing here reads it back.
		Globals.worldOffset = speed;
	}
	// ───────────────────────── RESET ───────────────────────
	public virtual void  Reset()
	{
		// Returns the physics, both animators and the jump and flight state to their start values
		// for a new run.
		GetComponent<Rigidbody2D>().gravityScale = 3.0f;

		animator.SetInteger("jumpState", 0);
		animator.SetBool("fall", false);
		animator.SetBool("landing", false);
		
		animator.SetBool("fly", false);
		animator.SetBool("hidewings", false);
		animator.SetBool("jump", false);
		
		animatorWings.SetBool("fly", false);
		// The wings Animator starts with hidewings true while the body Animator gets false.
		animatorWings.SetBool("hidewings", true);
		Globals.playerWings.isSpread = false;
		
		jumpState = 0;
		flyFlag = false;
		takeOff = false;
	}
	
	// PLAYER DIES FROM GENERAL DEATH
	
	public virtual Ragdoll  Kill()
	{
		// Once Globals.gameOver is set, this returns null and creates no ragdoll; callers must
		// allow for null.
		if (!Globals.gameOver )
		{
			Ragdoll ragdoll = SwitchOnRagdoll(bodyInfo);
			StartCoroutine(Globals.controller.GameOver());
		
			GetComponent<AudioSource>().Stop();
			
			return ragdoll;
		}
	return null;
	}

//	─────────PLAYER DIES FROM STONE──────
	
	public virtual Ragdoll  KillFromStone()
	{
		// Same steps as Kill, with the footstep sound stopped before GameOver starts.
		if (!Globals.gameOver )
		{

			Ragdoll ragdoll = SwitchOnRagdoll(bodyInfo);
			GetComponent<AudioSource>().Stop();
		
			StartCoroutine(Globals.controller.GameOver());
			
			return ragdoll;
		}
		return null;
	}
	
	
	
	// PLAYER DIES FROM THORNS
	
	public virtual Ragdoll  KillFromThorns()
	{
		if (!Globals.gameOver )
		{
			// The splash is placed at the spine, then parented to the ragdoll's spine with zero
			// local offset so it moves with the body.
			GameObject bloodSplash = (GameObject) Instantiate(data.bloodSplash, spine.transform.position, Quaternion.identity);
			Ragdoll ragdoll = SwitchOnRagdoll(bodyInfo);
			bloodSplash.transform.parent = ragdoll.spine.transform;
			bloodSplash.transform.localPosition = Vector3.zero;
		
			GetComponent<AudioSource>().Stop();
			
			StartCoroutine(Globals.controller.GameOver());

			return ragdoll;
		}
		return null;
	}
	

	
	// PLAYER DIES FROM SAW
	
	public virtual Ragdoll  KillFromSaw()
	{
		if (!Globals.gameOver )
		{
			
			// CREATE BLOOD SPLASH
			GameObject bloodSplash = (GameObject) Instantiate(data.bloodSplash, spine.transform.position, Quaternion.identity);
			
			// switch on Ragdoll
			Ragdoll ragdoll = SwitchOnRagdoll(bodyInfo);
			// Only with the ragdoll's spine known can the splash be attached; SwitchOnRagdoll must
			// run between creating and parenting it.
			bloodSplash.transform.parent = ragdoll.spine.transform;
			bloodSplash.transform.localPosition = Vector3.zero;
				
			// disable joints
			((HingeJoint2D) ragdoll.shoulderR.GetComponent(typeof(HingeJoint2D))).enabled = false;
			((HingeJoint2D) ragdoll.shoulderL.GetComponent(typeof(HingeJoint2D))).enabled = false;
			((HingeJoint2D) ragdoll.thighR.GetComponent(typeof(HingeJoint2D))).enabled = false;
			((HingeJoint2D) ragdoll.thighL.GetComponent(typeof(HingeJoint2D))).enabled = false;
			((HingeJoint2D) ragdoll.head.GetComponent(typeof(HingeJoint2D))).enabled = false;
			
			// add velocity
			Vector2 v = new Vector2(-400, 600);
		
			// After the hinges on both shoulders, both thighs and the head are turned off, four of
			// those parts get a push of (-400, 600), back and upward.
			ragdoll.shoulderR.GetComponent<Rigidbody2D>().AddForce(v );
			ragdoll.shoulderL.GetComponent<Rigidbody2D>().AddForce(v );
			ragdoll.thighR.GetComponent<Rigidbody2D>().AddForce(v );
			ragdoll.thighL.GetComponent<Rigidbody2D>().AddForce(v );
			
			// stop sound
			GetComponent<AudioSource>().Stop();
			
			// game over
			StartCoroutine(Globals.controller.GameOver());
			
			// The GameOver coroutine is started last, after the ragdoll and its effects exist.
			return ragdoll;
		}
		return null;
	}
	
	// ───────────────────── SWITCH ON RAGDOLL  ────────────────────
	
	public virtual Ragdoll SwitchOnRagdoll(BodyInfo bodyInfo)
	{
		// The prefab comes from the Data component found in Start, placed at the player's
		// position.
		GameObject rObject = (GameObject) Instantiate(data.ragdoll , transform.position, Quaternion.identity);
		
		Ragdoll ragdoll = (Ragdoll) rObject.GetComponent(typeof(Ragdoll));
		
		// set global variable ragdoll
		Globals.ragdoll = ragdoll;
		
		
		// Both factors are 1, so the pose deltas pass through unchanged.
		float mul = 1.0f;
		float delt = 1.0f;
		
		ragdoll.ass.transform.position = bodyInfo.ass.position;
		
		// Each part gets its recorded deltaPosition plus (globalSpeed*35, this body's vertical
		// speed*35); with globalSpeed 2 and a fall of -4 that adds (70, -140). The player's
		// velocity is read here before being made kinematic below.
		ragdoll.ass.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.ass.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		
		ragdoll.ass.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.ass.deltaRotation * mul);
		
		// SPINE
		ragdoll.spine.transform.position = bodyInfo.spine.position;
		
		ragdoll.spine.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.spine.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.spine.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.spine.deltaRotation * mul);
		
		// HEAD
		ragdoll.head.transform.position = bodyInfo.head.position;
		
		ragdoll.head.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.head.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.head.GetComponent<Rigidbody2D>().AddTorque( bodyInfo.head.deltaRotation * mul);
	
		// SHOULDERS
		ragdoll.shoulderL.transform.position = bodyInfo.shoulderL.position;
		
		ragdoll.shoulderL.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.shoulderL.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.shoulderL.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.shoulderL.deltaRotation * mul);

		ragdoll.shoulderR.transform.position = bodyInfo.shoulderR.position;
		
		ragdoll.shoulderR.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.shoulderR.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.shoulderR.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.shoulderR.deltaRotation * mul);

		// FORERMS
		ragdoll.forearmL.transform.position = bodyInfo.forearmL.position;
		
		ragdoll.forearmL.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.forearmL.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.forearmL.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.forearmL.deltaRotation * mul);

		ragdoll.forearmR.transform.position =  bodyInfo.forearmR.position;
		
		ragdoll.forearmR.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.forearmR.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.forearmR.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.forearmR.deltaRotation * mul);

		// LEGS
		ragdoll.thighL.transform.position = bodyInfo.thighL.position;
		
		ragdoll.thighL.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.thighL.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.thighL.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.thighL.deltaRotation * mul);

		ragdoll.thighR.transform.position = bodyInfo.thighR.position;
		
		ragdoll.thighR.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.thighR.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.thighR.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.thighR.deltaRotation * mul);

		// SHINS
		ragdoll.legL.transform.position = bodyInfo.legL.position;
		
		ragdoll.legL.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.legL.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.legL.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.legL.deltaRotation * mul);

		ragdoll.legR.transform.position = bodyInfo.legR.position;
		
		ragdoll.legR.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.legR.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.legR.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.legR.deltaRotation * mul);

		// FEET
		ragdoll.footL.transform.position = bodyInfo.footL.position;
		
		ragdoll.footL.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.footL.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.footL.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.footL.deltaRotation * mul);

		ragdoll.footR.transform.position = bodyInfo.footR.position;
		
		ragdoll.footR.GetComponent<Rigidbody2D>().AddForce((Vector2) (bodyInfo.footR.deltaPosition * delt + (Vector3)( new Vector2(Globals.globalSpeed*35, GetComponent<Rigidbody2D>().velocity.y*35) )));
		ragdoll.footR.GetComponent<Rigidbody2D>().AddTorque(bodyInfo.footR.deltaRotation * mul);

		
		// make mainCamera follow ragdoll
		((UpdateCamera) Camera.main.GetComponent(typeof(UpdateCamera))).player = ragdoll.ass.gameObject;
		
		// move player away and make it kinematic
		Vector3 playerPosition = transform.position;
		// Moving the body to y 1000 and making it kinematic takes it out of the play area, so its
		// rays and colliders no longer hit anything, while the camera now follows the ragdoll.
		playerPosition.y = 1000;
		transform.position = playerPosition;
		GetComponent<Rigidbody2D>().isKinematic = true;
		
		return ragdoll;
	} 


	

	
	// ════════════════════════════════ MAIN ═══════════════════════════════════
	public virtual void Main()
	{
	}
	
	
} // class Player






// ═══════════════════════════════════════════════════════════════════════
//                            PLAYER WINGS
// ═══════════════════════════════════════════════════════════════════════
[Serializable]
public class PlayerWings : MonoBehaviour 
{
	
	// ═════════════════════════════ VARIABLES ═════════════════════
	public bool isSpread;
	
	/// <summary>
	/// Holds the isSpread value seen last frame so Update can react once to each change.
	/// </summary>
	private bool oldIsSpread;
	private float volumeTimer;

	// ─────────────────────────────── START ───────────────────────────────
	public virtual void  Start()
	{
		// init variables
		isSpread = false;
		// Starting both at false means no change is seen, and so no sound, on the first frame.
		oldIsSpread = false;
	}

	// ──────────────────────────── UPDATE ─────────────────────────────
	public virtual void Update()
	{
		// works once
		if (oldIsSpread != isSpread)
		{
			// A change starts a new fade: the clip restarts only when spreading, and folding keeps
			// it playing while its volume fades.
			oldIsSpread = isSpread;
			
			// play wing woosh sound
			if (isSpread)
				GetComponent<AudioSource>().Play();
				
			// Spread volume rises from 0 to 0.6 over 1/8 second (0.3 after 0.0625 s); fold volume
			// falls from 0.6 to 0 over one second.
			volumeTimer = Time.time;
		}
		
		// increase woosh sound if spread wings
		if (isSpread)
			GetComponent<AudioSource>().volume = Mathf.Lerp(0,0.6f, (Time.time - volumeTimer) * 8.0f);	

		// decrease woosh sound if gathering wings
		else
			GetComponent<AudioSource>().volume = Mathf.Lerp(0.6f ,0 , (Time.time - volumeTimer) * 1.0f);
	}
	
	// ════════════════════════════════ MAIN ═══════════════════════════════════
	public virtual void  Main()
	{
	}
} // PlayerWings
