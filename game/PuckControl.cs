/*
 * Drives the puck through a shot cycle: swipe input becomes a launch force, the physics step fires
 * it, and a reset scores the shot, moves the goal and returns the puck to the player's stick.
 * Start finds the scene objects, and Update reads the mouse (only in the macOS editor) and the
 * first touch, handing each finished swipe to processSwipe. processSwipe sets force and arms
 * shoot, and FixedUpdate then calls player.Shoot on one step and starts Fire on the next.
 * FixedUpdate and the trigger handlers request resets through waitAndReset, whose resetting flag
 * lets only one reset be pending. Scoring, turn order and wind are shared with ScoreManager's
 * static fields and with networkInfo, which sync turns when a match is connected.
 */
using UnityEngine;
using System.Collections;
using DType = DeviceManager.DeviceRamType;

[System.Serializable]
public class PuckControl : MonoBehaviour {
	
	public bool custom;
	public float customDistance = 10;
	public float customPlacement;
	public float customWindDir = 1;
	public float customWindSpeed;
	public bool customCan;
	public bool shouldGenerate;
	
	/// <summary>
	/// Wind is applied in flight when this is above zero or custom is set; offline it is also the
	/// upper bound of the random wind strength.
	/// </summary>
	public  float maxWind;
	
	public Vector3 wind = Vector3.zero;
	
	public bool basket = false;
	public bool obstacles;
	
	/// <summary>
	/// Caps for the swipe force on each axis; the Z cap is also the scale for the easy scheme.
	/// </summary>
	private float maxXVelocity = 10;
	private float maxYVelocity = 20;
	private float maxZVelocity = 40;
	
	public Vector3 startPosn;
	private Quaternion startRot;
	
	public bool touching;
	private Vector3 touchStart;
	private Vector3 touchEnd;
	
	private float totalTime;
	
	GameObject puckSprite;
	Vector3 spriteOffset;
	Vector3 puckSpriteStart;
	
	public GoalControl goalScript;
	
	GoalControl netScript;
	GoalControl canScript;
	
	ObstacleControl obstacleScript;
	TimeManager timeScript;
	TrailRenderer trail;
	
	Camera followCam;
	Camera behindCam;
	
	/// <summary>
	/// Only right is initialised to true, so the first dangle goes left and later ones alternate.
	/// </summary>
	bool left, right = true;
	
	bool dangling;
	
	NewPlayerControl player;
	
	public Vector3 force;
	
	public bool hit;
	public bool goal = false;
	
	private float previousZ;
	
	/// <summary>
	/// Counts physics steps since a shot was armed; 0 means call player.Shoot, and 1 means start
	/// Fire.
	/// </summary>
	public int fixedI;
	public bool shoot;
	
	private bool touchedObject;
	
	public bool touchedGround;
	/// <summary>
	/// airborne turns on once the puck leaves its start height; touchedGround is set by collisions
	/// or by checkRest after the puck lands.
	/// </summary>
	public bool airborne;
	
	bool hitCan;
	
	/// <summary>
	/// Uses the components of the velocity's direction, not its speed, each compared with its sign;
	/// zero velocity normalizes to zero and passes.
	/// </summary>
	public  bool stationary()
	    {
        return (airborne && touchedGround || !airborne) && rigidbody.velocity.normalized.x < 0.15f && rigidbody.velocity.normalized.y < 0.15f && rigidbody.velocity.normalized.z < 0.15f;
	}
	
	/// <summary>
	/// Set 0.6 s after Fire, and only then may a downward swipe cut a shot short.
	/// </summary>
	bool resetable;
	
	NetworkInfo networkInfo;
	
	NetworkGameOverManager ngom;
	
	private Object[] posts;
	
	public bool firstRun;
    SoundManager soundMGR;
	
	public bool resetting;
	
	/// <summary>
	/// While set, a pending waitAndReset skips its reset; Fire clears it after the next launch.
	/// </summary>
	public bool interrupt;
	
	public bool tookTurn;
	
	public int scheme;
	
	public bool netfired;
	
	/// <summary>
	/// Marks that the shot in flight is the opponent's, so the next reset hands the turn back to
	/// this player.
	/// </summary>
	public bool oppReset;
	
	public bool plus;
	
	/// <summary>
	/// Caches scene objects, starts loading the player models, records the start pose, and after a
	/// short wait finds the goals and requests the first reset.
	/// </summary>
	public IEnumerator Start () {
		Debug.Log("ALIVE");
		
		soundMGR = (SoundManager) GameObject.FindGameObjectWithTag("SoundMGR").GetComponent(typeof(SoundManager));
		
		posts = GameObject.FindGameObjectsWithTag("Post");
        networkInfo = (NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        NewPlayerControl.connected = networkInfo.connected;
		
        ngom = (NetworkGameOverManager)GameObject.Find("GameOverManager").GetComponent(typeof(NetworkGameOverManager));
		
	    puckSprite = GameObject.Find("PuckSprite");
		
		puckSpriteStart = puckSprite.transform.localPosition;
		spriteOffset = Vector3.zero;
		
		followCam = GameObject.FindGameObjectWithTag("FollowCamera").camera;
		
		followCam.enabled = false;
		
		behindCam = Camera.mainCamera.camera;
		
		behindCam.enabled = true;
		
		trail = (TrailRenderer) GetComponent(typeof(TrailRenderer));
		
		player = (NewPlayerControl) GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(NewPlayerControl));
		
		// Network models load only on a device that is not low-RAM in a connected mode 1 match;
		// otherwise the models come from the local settings.
		if (DeviceManager.currentRamType != DType.Low && networkInfo.connected && networkInfo.mode == 1) {
            StartCoroutine(player.LoadNetModels(networkInfo.host, networkInfo.oppCode));
		}
		
		else {
			StartCoroutine(player.UpdateModelWithPlayerPrefs());
			
		}
		
		totalTime = 0;
		
		// startPosn is the reference for the airborne test, the reset triggers and the scoring
		// distance.
		startPosn = rigidbody.position;
		startRot = rigidbody.rotation;
		
		// A WaitForSeconds yield does not resume before a later frame, so the goal objects are
		// looked up only after this first pause.
		yield return new WaitForSeconds (0.00001f);
		goal = true;
		
		
		if (GameObject.Find("Can") != null) {
			canScript = (GoalControl) GameObject.Find("Can").GetComponentInChildren(typeof(GoalControl));
			
		}
		
		else {
			canScript = null;
			
		}
		
		netScript = (GoalControl) GameObject.Find("Net").GetComponentInChildren(typeof(GoalControl));
		goalScript = netScript;
		
		obstacleScript = (ObstacleControl) GameObject.Find("Obstacle Generator").GetComponent("ObstacleControl");
		
		timeScript = (TimeManager) GameObject.Find("TimeManager").GetComponent("TimeManager");
		
		StartCoroutine(waitAndReset(0));
		
		customDistance = 10;
		customPlacement = 0;
		customWindDir = -1;
		customWindSpeed = 0;
		customCan = false;
		
		firstRun = true;
		
		ScoreManager.showCelly = false;
	}
	
	/// <summary>
	/// Detects lift-off and turns mouse or touch presses into swipes when this player may shoot.
	/// </summary>
	public void Update () {
        if (networkInfo.connected && networkInfo.mode == 1)
            ScoreManager.score = (int)ScoreManager.shotsMade;

		bool anyPanelClosed = !Pause.paused && !GameOverManager.show && !NetworkGameOverManager.show;
		
		// A change of more than 0.1 in height from the start marks the puck airborne and clears
		// touchedGround until it lands again.
		if (!airborne) if (Mathf.Abs(startPosn.y - rigidbody.position.y) > 0.1f) {
			airborne = true;
			touchedGround = false;
			
		}
		
		// Input is accepted offline, or online once networkInfo.time has passed and either mode is
		// 0 or it is this player's turn in mode 1.
		if (networkInfo.connected && networkInfo.time < System.DateTime.UtcNow && (networkInfo.mode == 0 || networkInfo.mode == 1 && networkInfo.myTurn) || !networkInfo.connected) {
			if (Application.platform == RuntimePlatform.OSXEditor) {
				// A swipe starts only inside the allowed screen area and with no pause or
				// game-over panel open; its end is read on release.
				if (anyPanelClosed && Input.GetMouseButtonDown(0) && 
                		CheckPosition(Input.mousePosition)) {
	                    touchStart = Input.mousePosition;
	                    
	                    totalTime = 0;
	                    
	                    touching = true;
	                }
					
	                if (anyPanelClosed && Input.GetMouseButtonUp(0) && touching) {
	                    touching = false;
	                    touchEnd = Input.mousePosition;
	                    StartCoroutine(processSwipe());
	                }
				
		    }
			
		    // Only the first touch is read. An ended touch finishes a swipe started here whatever
		    // the tutorial shows, while a cancelled one needs neither pause nor tutorial.
		    if (anyPanelClosed && Input.touchCount > 0) {
				var touch = Input.touches[0];
				
				if (touch.phase == TouchPhase.Began &&
					CheckPosition(touch.position) &&
					!Pause.paused
					&& !Tutorial.showing	
				) {
					    touchStart = touch.position;
						
						totalTime = 0;
	                    
	                    touching = true;
				}
				
	            else if (anyPanelClosed && touching && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled &&
					!Pause.paused && !Tutorial.showing)
				) {
	                   
	                    touching = false;
	                    touchEnd = touch.position;
	                    
	                    StartCoroutine(processSwipe());
	                }
			}
		}
	}
	
	/// <summary>
	/// Runs the two-step fire sequence, adds wind and requests resets when the puck falls away,
	/// stops or passes the goal.
	/// </summary>
	public void FixedUpdate () {
		
		// Once the sprite tween has reached its offset, it springs back to the start.
		if (spriteOffset != Vector3.zero &&  puckSprite.transform.localPosition == puckSpriteStart + spriteOffset) {
			TweenPosition.Begin(puckSprite, 0.1f, puckSpriteStart);
			spriteOffset = Vector3.zero;
			
		}
		
		// A force received from the network triggers the shooting animation once and is then
		// cleared.
		if (networkInfo.connected && networkInfo.force != Vector3.zero) {
			player.Shoot();
			
			networkInfo.force = Vector3.zero;
		}
		
		else {
			if (shoot && fixedI == 0) {
				player.Shoot();
				fixedI = 0;
				
			}
			
			// Trace: processSwipe sets fixedI to 0; on this step Shoot runs and fixedI becomes 1;
			// on the next, Fire starts and fixedI becomes 2, so Fire starts only once until it
			// sets fixedI back to 0.
			if (fixedI == 1 && shoot) StartCoroutine(Fire());
		}
		fixedI++;
		
		
		
		// Wind is an impulse on every step in which the puck has moved more than 0.1 forward; at
		// height 1 or lower it is halved.
		if (hit && (maxWind > 0 || custom) && rigidbody.position.z > previousZ + 0.1f ) {
			if (rigidbody.position.y > 1) {
				rigidbody.AddForce(wind, ForceMode.Impulse);
				
			}
			
			else {
				
				rigidbody.AddForce(wind / 2, ForceMode.Impulse);
			}
			
		}
		
		// In FixedUpdate deltaTime is the fixed step, so this measures how long a swipe lasts for
		// the medium and pro schemes.
		totalTime += Time.deltaTime;
		
		
		if(goalScript == null) {
			goalScript = netScript;
			
		}
		
		// Below height -10 and more than 5 from the start in Z, the reset happens at once.
		if (rigidbody.position.y < -10 && Mathf.Abs(rigidbody.position.z - startPosn.z) > 5) {
			//Reset
			Debug.Log("TEST Y RESET");
			StartCoroutine(waitAndReset(0));
			
			
		}
		
		else {
			if (hit && stationary()) {
				//Reset
				
				StartCoroutine(waitAndReset(0.75f));
				
			}
			
		}
		
		
		previousZ = rigidbody.position.z;
		
		//Reset
		if (goalScript != null) {
			
			// By operator precedence, the sideways test of more than 10 from the goal in X applies
			// even before a shot is hit.
			if (hit && rigidbody.position.z > goalScript.transform.position.z + 1 || Mathf.Abs(rigidbody.position.x - goalScript.transform.position.x) > 10) {
				StartCoroutine(waitAndReset(1));
				
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// These resets are requested on every physics step while their conditions hold, so the flag
	/// keeps them from piling up.
	/// </summary>
	public System.Collections.IEnumerator waitAndReset(float seconds) 
	{
		// Only one reset may be pending. The flag is cleared at the end of reset(), or at once when
		// the reset is skipped, so later requests are ignored until then.
		if (!resetting) {
			resetting = true;
			
			yield return new WaitForSeconds(seconds);
			
			// A puck still at its start position, or an interrupt, cancels the reset and releases
			// the flag.
			if (rigidbody.position != startPosn && !interrupt) {
				StartCoroutine(reset());
				
				if (seconds == 0) {
					Debug.Log("Y reset.");
					
				}
				
				else if (seconds == 0.25f) {
					Debug.Log("Stationary reset.");
				}
				
				else if (seconds == 1) {
					Debug.Log("Past goal reset.");
				}
				
				else if (seconds == 0.1f) {
					Debug.Log("Obstacle reset.");
				}
			}
			
			else {
				resetting = false;
			}
		}
	}
	
	/// <summary>
	/// Sorts a finished swipe into an ignored flick, a dangle, an early reset or a shot, and builds
	/// the launch force for a shot.
	/// </summary>
	public System.Collections.IEnumerator processSwipe() {
		tookTurn = true;
		
			Vector3 diff = touchEnd - touchStart;
			
			Debug.Log("DIFF Y" + diff.y);
			
			// The sprite is nudged 50 pixels along the swipe direction as feedback.
			spriteOffset = new Vector3(50 * diff.normalized.x, 50 * diff.normalized.y, 0);
			
			// Swipes of less than 100 pixels vertically end here, after tookTurn has been set.
			if (Mathf.Abs(diff.y) < 100) {
				yield break;
				
			}
			
			TweenPosition.Begin(puckSprite, 0.05f, puckSpriteStart + spriteOffset);
			
			// A unit Y component below 0.5 means more than 60 degrees from straight up, so
			// sideways and downward swipes land here; e.g. (200, 110) gives 0.48 and is a dangle,
			// while (150, 120) gives 0.62 and is a shot.
			if (diff.normalized.y < 0.5f) {
				if (hit) {
					// Offline, a swipe in this range ends a shot still in flight as long as no
					// goal has been scored; interrupt stops any reset already queued.
					if (resetable && !networkInfo.connected && !ScoreManager.goal) {
						interrupt = true;
						StartCoroutine(reset());
						
					}
					
				}
				
				else if (right) {
					soundMGR.Play("dangle");
					
					player.DangleLeft();
					
					left = true;
					right = false;
				}
					
				else if (left) {
					soundMGR.Play("dangle");
						
					// After the right dangle the puck is snapped back onto the stick pose 0.3 s
					// later.
					player.DangleRight();
					
					right = true;
					left = false;
					
					yield return new WaitForSeconds(0.3f);
					
					transform.localRotation = player.puck_node.localRotation;
					
					transform.localPosition = new Vector3(-0.025f, -0.025f, 0);
					
				}
				
			}
					
			else if (!hit && stationary())  {
				
						
						// A shot needs the puck to be unhit and stationary; resetting the dangle
						// state makes the next dangle go left again.
						right = true;
						left = false;
						
						
						// A Control value other than these three leaves force as it was from the
						// previous shot.
						if (PlayerPrefs.GetString("Control") == "easy") {
							
							force.x = diff.normalized.x * 10;
							
							force.y = diff.y / 30;
							
							force.z = diff.y / 20;
							
							// Overwrites the two lines above; e.g. a 500 px swipe on a 1000 px
							// high screen gives Z 20 and Y clamp(13.2, 7, 20) = 13.2.
							force.z = maxZVelocity * (diff.y / Screen.height);
							
							force.y = Mathf.Clamp(force.z * 0.66f, 7, maxYVelocity); 
							force.x = Mathf.Clamp(force.x, -maxXVelocity, maxXVelocity);
							
						}
						
						else if (PlayerPrefs.GetString("Control") == "medium"){
							
							// Faster swipes hit harder: a swipe of 0.1 s gives (32 - 10) * 1.75 =
							// 38.5, clamped later to 30 for Z; from 0.3 s on it bottoms out at
							// 3.5.
							float swipeSpeed = (32 - (Mathf.Clamp(totalTime * 100, 0, 30))) * 1.75f;
							
							
							force.x = diff.normalized.x * swipeSpeed/1.5f;
							
							force.y = diff.y / 14;
							
							force.z = swipeSpeed;
							
							force.y = Mathf.Clamp(force.y, 7, maxYVelocity);
							force.z = Mathf.Clamp(force.z, -30, 30);
							
							force.x = Mathf.Clamp(force.x, -maxXVelocity, maxXVelocity);
							
							
						}
						
						else if (PlayerPrefs.GetString("Control") == "pro"){
							
							// Here duration sets Z, from (32 - 30) * 1.5 = 3 up to 48, clamped to
							// 30, while swipe height sets Y.
							force.x = diff.normalized.x * 10;
							
							force.y = diff.y / 25.5f;
							
							force.z = (32 - (Mathf.Clamp(totalTime * 100, 0, 30))) * 1.5f;
							
							
							
							
							force.y = Mathf.Clamp(force.y, 7, maxYVelocity);
							force.z = Mathf.Clamp(force.z, -30, 30);
							
							force.x = Mathf.Clamp(force.x, -maxXVelocity, maxXVelocity);
							
						}
						
						Debug.Log("FORCE:" + force);
						
						force *= 1.15f;
		
						// The force is built in camera space and turned into world space by the
						// behind camera's rotation.
						force = behindCam.transform.rotation * force;
						
						shoot = true;
						fixedI = 0;
						
						// In mode 1 the force is sent later by reset through sendTurn.
						if (networkInfo.connected && networkInfo.mode == 1) {
							yield break;
						}
				
						Debug.Log("NOT SENDING FORCE");
				}
		
	}

	

	/// <summary>
	/// Applies the stored impulse, switches to the follow camera, and only after 0.1 s marks the
	/// shot as hit so the stop and reset checks begin.
	/// </summary>
	public System.Collections.IEnumerator Fire() {
		soundMGR.Play("shoot");
		
		if (!GameOverManager.show)
		{ 
			rigidbody.AddForce(force, ForceMode.Impulse);
		
			// Detaching from the stick lets the puck fly free; reset later parents it back.
			transform.parent = null;

	}
		Debug.Log("Force:" + force);
		
		behindCam.enabled = false;
		followCam.enabled = true;
		
		yield return new WaitForSeconds(0.1f);
		
		rigidbody.freezeRotation = false;
		
		hit = true;
		shoot = false;
		fixedI = 0;
		
		totalTime = 0;
		
		touchedObject = false;
		
		touchedGround = false;
		
		// The early-reset window opens 0.6 s after launch.
		yield return new WaitForSeconds(0.5f);
		
		
		
		resetable = true;
		
		interrupt = false;
	}
	
	/// <summary>
	/// Replays an opponent's shot with a given force, like Fire but without detaching the puck or
	/// opening the early-reset window.
	/// </summary>
	public IEnumerator NetFire(Vector3 aForce) {
		yield return typeof(WaitForEndOfFrame);
		
		netfired = true;
		
		
		soundMGR.Play("shoot");
		
		Debug.Log("NETFIRING:" + aForce);
		
			rigidbody.AddForce(aForce, ForceMode.Impulse);
		
		behindCam.enabled = false;
		followCam.enabled = true;
		
		yield return new WaitForSeconds(0.1f);
		
		rigidbody.freezeRotation = false;
		
		hit = true;
		shoot = false;
		fixedI = 0;
		totalTime = 0;
		touchedObject = false;
		touchedGround = false;
		
	}
	
	/// <summary>
	/// Right-handed play accepts touches right of 30% of the width and left-handed play left of
	/// 70%; with integer division a 1024 px screen gives 307 and 716.
	/// </summary>
	public bool CheckPosition(Vector2 posn) {

        return PlayerPrefs.GetInt("Lefthanded") == 0 ? posn.x > Screen.width * 3 / 10 : posn.x < Screen.width * 7 / 10;
	}
	
	/// <summary>
	/// Arms the normal two-step fire sequence with the opponent's force.
	/// </summary>
	public void PlayOpponentTurn() {
		
		force = networkInfo.force;
		
		shoot = true;
		fixedI = 0;
		
		oppReset = true;
		
	}
	
	/// <summary>
	/// Ends a shot: counts and scores it, passes the turn in mode 1, places the next goal,
	/// obstacles and wind, then restores the puck and clears the shot flags.
	/// </summary>
	public System.Collections.IEnumerator reset() {
		
		bool checkScore = false;
		
		trail.startWidth = 0;
		
		// shotCount indexes the shared goal and wind lists, so both sides advance it once per
		// shot.
		if (networkInfo.connected && ((networkInfo.mode != 1 || networkInfo.mode == 1 && !networkInfo.host && !oppReset && tookTurn || networkInfo.mode == 1 && networkInfo.host && oppReset))) {
            netfired = false;
            networkInfo.shotCount++;
		}
		
		// The following else binds to the inner if, so the second scoring branch is for a
		// connected shot that is not this player's turn outside mode 1.
		if (tookTurn) 
			
		if (networkInfo.myTurn || !networkInfo.connected) {
			
			ScoreManager.shots++;
			
			if (goal) {
				
				
				Debug.Log("MULTIPLIER:" + ScoreManager.multiplier);
				
				
				// Every third goal in a row, counted by the multiplier, triggers a celebration; in
				// mode 1 reset waits 5 s for it.
				if (ScoreManager.multiplier > 0 && ScoreManager.multiplier % 3 == 0) {
					behindCam.enabled = true;
					followCam.enabled = false;
					
					followCam.transform.rotation = behindCam.transform.rotation;
					followCam.transform.position = behindCam.transform.position;
					
					
					player.Celly();
					if (networkInfo.connected && networkInfo.mode == 1) yield return new WaitForSeconds(5);
				}
				
				ScoreManager.shotsMade++;
				
			}
			
			else {
					ScoreManager.Miss();
					ScoreManager.multiplier = 0;
			}
				
				}
				
				else if (networkInfo.connected && networkInfo.mode != 1) {
					ScoreManager.shots++;
					
					if (goal) {
						
						Debug.Log("MULTIPLIER:" + ScoreManager.multiplier);
						
						if (ScoreManager.multiplier > 0 && ScoreManager.multiplier % 3 == 0) player.Celly(); 
						
						ScoreManager.shotsMade++;
						
					}
					
					else {
						ScoreManager.multiplier = 0;
					}
				}
				
				// Ends the opponent's turn, playing their celebration if they flagged one; the
				// host then checks the match score.
				if (oppReset) {
					
					oppReset = false;
					
					if (networkInfo.shouldCelly) {
						behindCam.enabled = true;
						followCam.enabled = false;
						
						followCam.transform.rotation = behindCam.transform.rotation;
						followCam.transform.position = behindCam.transform.position;
						
						
						
						transform.parent = player.puck_node;
						transform.localPosition = new Vector3(-0.025f, -0.025f, 0);
					transform.localRotation = player.puck_node.localRotation;
					transform.localScale = new Vector3(0.463f, 0.463f, 0.463f);
						
						
						player.Celly();
						yield return new WaitForSeconds(5);
					}
					
					if (DeviceManager.currentRamType != DType.Low) player.SwitchNetModels (transform);
					
					networkInfo.myTurn = true;
					
					if (networkInfo.host) checkScore = true;
					
				
				}
			
			else if (networkInfo.mode == 1 && tookTurn) {
					// After this player's own turn, the force, celebration flag and made count go
					// to the opponent, and the non-host checks the score.
					if (!networkInfo.host) checkScore = true;
					
					networkInfo.sendTurn(force, ScoreManager.multiplier > 0 && ScoreManager.multiplier % 3 == 0, (int) ScoreManager.shotsMade);
						
					if (DeviceManager.currentRamType != DType.Low) player.SwitchNetModels (transform);
					
					networkInfo.myTurn = false;
			}
				
				if (firstRun && networkInfo.connected && networkInfo.mode == 1) {
					firstRun = false;
					
					if (DeviceManager.currentRamType != DType.Low) player.SwitchNetModels (transform);
				}
				
				ScoreManager.missable = true;
			
			
			if (networkInfo.connected) {
				
				if (basket) {
					netScript.Hide();
					canScript.Hide();
				}
				
				// Both sides read the same list by shot count, so the goal lands in the same place
				// for each.
				Vector3 posn = (Vector3) networkInfo.goalPosns[networkInfo.shotCount % networkInfo.goalPosns.length];
				
				// The can is used when basket is on and the rounded Z of the position is a
				// multiple of 8.
				if (basket && Mathf.RoundToInt(posn.z) % 8 == 0) {
					goalScript = canScript;
					
				}
				
				else {
					goalScript = netScript;
					
				}
				
				goalScript.transform.position = new Vector3(posn.x, goalScript.transform.position.y, posn.z); 
				
			}
			
			else if (custom) {
				netScript.Hide();
				if (canScript != null) canScript.Hide();
				if (customCan) goalScript = canScript; else goalScript = netScript;
				goalScript.Move((int) customPlacement, (int) customDistance);	
			}	
			
			else {
				
				if (basket) {
					netScript.Hide();
					canScript.Hide();
					
					// Random.Range with integers excludes the upper bound, so the can is picked
					// with odds of 1 in 8.
					if (Random.Range(0, 8) == 0) {
						goalScript = canScript;
						
					}
					
					else {
						goalScript = netScript;
						
					}
				}
				
				else {
					goalScript = netScript;
					
				}
				
				goalScript.RandomMove();
				
			}
			
			// The final else binds to the inner if: with obstacles on, a can goal hides them, and
			// with obstacles off nothing changes.
			if (custom) {
				
				if (shouldGenerate) {
					shouldGenerate = false;
					obstacleScript.Generate();
					
				}
			}
			
			else if (obstacles) if (goalScript == netScript) {
				Debug.Log("Generating");
				obstacleScript.Generate();
				
			}
			
			else obstacleScript.Hide(); 
			
			
			// Custom wind is direction times speed; online it comes from the shared list, offline
			// it gets a random sign and a strength from 0 to maxWind.
			if (custom) wind.x = customWindDir * customWindSpeed;
						
			else if (maxWind > 0) {
				if (networkInfo.connected) {
					wind.x = System.Convert.ToSingle(networkInfo.winds[networkInfo.shotCount % networkInfo.winds.length]);
					
					}
				
				else {
					
				 // An integer range of (0, 2) returns 0 or 1, and 1 gives the negative direction.
				 int direction = (Random.Range(0, 2) != 1)  ? 1 : -1;
				    
				wind.x = direction * Random.Range(0, maxWind);
				
				}
				}
			
			touchedObject = false;
			
			touchedGround = false;
			
			airborne = false;
			
			// The start rotation is restored and spin stopped before the puck goes back onto the
			// stick.
			rigidbody.freezeRotation = true;
			rigidbody.rotation = startRot;
			
			behindCam.enabled = true;
			followCam.enabled = false;
			
			followCam.transform.rotation = behindCam.transform.rotation;
			followCam.transform.position = behindCam.transform.position;
			
			rigidbody.velocity = Vector3.zero;
			
			rigidbody.angularVelocity = Vector3.zero;
		
		// Outside mode 1 the score is sent once per own shot, and tookTurn is cleared here.
		if (networkInfo.connected && hit && tookTurn && networkInfo.mode != 1) {
			Debug.Log("Sending Score!");
			tookTurn = false;
			
			networkInfo.SendScore();
		}
		
		if (!networkInfo.connected && ScoreManager.showCelly) {
			ScoreManager.showCelly = false;
			player.Celly();
		}
			// The flags are cleared only after this pause, so the checks in FixedUpdate don't see
			// the last shot during the reset.
			yield return new WaitForSeconds(0.1f);
			
			resetting = false;
			
			hit = false;
			goal = false;
			
			ScoreManager.postMissed = false;
			ScoreManager.hitPost = false;
			
			ScoreManager.goal = false;
			
			
			hitCan = false;
		
			resetable = false;
			
			// In a mode 1 match on a device that is not low-RAM the puck is not placed here but is
			// left to SwitchNetModels.
			if (!networkInfo.connected || networkInfo.mode != 1 || DeviceManager.currentRamType == DType.Low) {
				transform.parent = player.puck_node;
				transform.localPosition = new Vector3(-0.025f, -0.025f, 0);
					transform.localRotation = player.puck_node.localRotation;
					transform.localScale = new Vector3(0.463f, 0.463f, 0.463f);
			}
			
			// The score check runs on the game-over manager's own coroutine.
			if (checkScore) ngom.StartCoroutine(ngom.CheckScore());
	}
	
	/// <summary>
	/// Plays a pending celebration once; in mode 1 it also reports it and waits 5 s.
	/// </summary>
	public IEnumerator timeThenSend () 
	{
		if (ScoreManager.showCelly) {
			ScoreManager.showCelly = false;
			
			Debug.Log("WAITING");
			player.Celly();
		
			if (networkInfo.mode == 1) {
    			networkInfo.SendCelly();
				
				yield return new WaitForSeconds(5);
			}
			
		}
	}
	
	/// <summary>
	/// Resting on the mat locks rotation and brings back the trail that reset hid.
	/// </summary>
	public void OnTriggerStay (Collider other) {
		
		if (other.name == "Mat") {
			
			rigidbody.freezeRotation = true;
			
			StartCoroutine(timeAndEnable());
		}
	}
	
	/// <summary>
	/// Several of these may be waiting during the 0.5 s; each sets the same width.
	/// </summary>
	public IEnumerator timeAndEnable () {
		if (trail.startWidth == 0) {
			yield return new WaitForSeconds(0.5f);
			
			trail.startWidth = 0.2f;
			plus = false;
		}
	}
	
	public void OnTriggerEnter (Collider other) {
		if (other.name == "Mat") {
			
			rigidbody.freezeRotation = true;
		}
		
		
		else if (other.name == "Post") {
			
			soundMGR.Play("post");
			
			// A post hit is recorded for the scoring code and adds 10 through the time manager.
			ScoreManager.hitPost = true;
			
			
			
			timeScript.Score(10);
		    Debug.Log("POST TRIGGER!");
		}
		
		else if (other.name == "BabeA" || other.name == "BabeB") {
		}
		
		else if (other.name == "SplashMaker") {
		}
		
		else {//Regular Goal
			if (other.name == "Snow") soundMGR.Play("snow"); 
			
			else if (other.name == "CanSound") {
				
				// A can hit queues a reset in 1 s and marks hitCan for the bonus when the goal
				// trigger follows.
				StartCoroutine(waitAndReset(1));

                soundMGR.Play("can");
				
				hitCan = true;
				
				
			}
			
			else if (!goal) {
				// The goal flag lets each shot score once until reset clears it.
				plus = true;
				goal = true;
				
				if (goalScript == netScript) {
					
					soundMGR.Play("goal");
					soundMGR.Play("yay");
					
				}
				
				else {
					
					soundMGR.Play("goal");
					
					soundMGR.Play("yay");
				}
				
				netScript.Animate();
				
				// The score distance is the rounded Z gap from start to goal; e.g. a gap of 23.6
				// scores 24.
				int distance = Mathf.RoundToInt(Mathf.Abs(goalScript.transform.position.z - startPosn.z));
				
				int multiplier = 0;
				if (obstacles) multiplier = obstacleScript.ActiveObstacles();
				
				
				// Only a puck more than 2 past the start scores, and only on this player's own
				// shot.
				if (rigidbody.position.z > startPosn.z + 2)
					if (!networkInfo.connected || networkInfo.connected && (networkInfo.mode == 0 || networkInfo.mode == 1 && networkInfo.myTurn)) {
					ScoreManager.Score(distance, multiplier);
					
					if (hitCan) {
						// A can shot adds a flat 100 on top of the normal score.
						ScoreManager.score += 100;
						ScoreManager.canMade = true;
						
						
						timeScript.Score(100);
					}
					
					else {
						timeScript.Score(distance);
					}
				}
				
				StartCoroutine(waitAndReset(1));
			}
		}
	}
	
	public Vector3 restPosn;
	
	/// <summary>
	/// Marks the puck as landed if it hasn't moved at all in 4 s.
	/// </summary>
	public System.Collections.IEnumerator checkRest() {
		yield return new WaitForSeconds(4);
		
		if (restPosn == rigidbody.position) {
			touchedGround = true;
		}
		
	}
	
	/// <summary>
	/// A coroutine so that a hit on ObstacleC can wait: it records the position after 2 s and
	/// checkRest tests it 4 s later; any other contact counts as landing at once.
	/// </summary>
	public System.Collections.IEnumerator OnCollisionEnter (Collision other) {
		
		Debug.Log(other.gameObject.name + "Collided");
		
		if (other.gameObject.name == "ObstacleC") {
			yield return new WaitForSeconds(2);
			restPosn = rigidbody.position;
			
			StartCoroutine(checkRest());
		}
		
		else {
			touchedGround = true;
		}
		
		if (hit) {
			touchedObject = true;
		}
		
		if (other.gameObject.name == "BabeA" || other.gameObject.name == "BabeB" || other.gameObject.name == "Base") {
			yield break;
		}
		
		else if (other.gameObject.name == "Ground") {
			// The ground sound is silent when the puck is still level with its start in Z, as it
			// is resting before a shot.
			if (rigidbody.position.z != startPosn.z) soundMGR.Play("ground"); 
			
		}
		
		else if (other.gameObject.name == "Platform") {
			soundMGR.Play("platform"); 
			
		}
		
		else if (other.gameObject.name == "BuoyCollider") {
			soundMGR.Play("buoy"); 
			
		}
		
		else { 
			soundMGR.Play("ground"); 
			
		}
	}
}
