/*
 * Sets up the multiplayer pregame screen and, on the host, generates the random layout for the
 * match. Start looks up the shared NetworkInfo object. If this side is the host, Start calls Load
 * and then sends the level. Load reads networkInfo.level and fills NetworkInfo's goal, wind and
 * obstacle-position lists with 50 rounds of data. Update waits until NetworkInfo reports received
 * info, then refreshes the preview, header, mode label and ready button. When both players are
 * ready, Update hands the level to Redirect and loads that scene.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelLoader : MonoBehaviour
{
    
    public UILabel levelLabel;
    public UILabel modeLabel;
    public UILabel buttonLabel;
    public UISlicedSprite buttonSprite;
    public UISprite levelHeader;
    public UISprite levelSprite;
    /// <summary>
    /// Found by name in Start. Update and Load both read it, so Start must run before either is
    /// useful.
    /// </summary>
    private NetworkInfo networkInfo;
	public GameObject babeA;
	public GameObject babeB;
	public GameObject buoy;
	public GameObject goalieA;
	public GameObject goalieB;
	public GameObject snowHill;
	public GameObject snowmanA;
	public GameObject snowmanB;

    public virtual void Start ()
    {
        // The preview stays hidden until Update sees received info and can pick the right preview
        // sprite.
        NGUITools.SetActive(levelSprite.gameObject, false);
        networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        
        buttonLabel.text = String.Empty;
        buttonSprite.spriteName = "Game_button_loading";
        
        // Only the host generates the layout. The level must already be set on NetworkInfo here,
        // because Load reads it.
        if (networkInfo.host)
        {
			Load();
            networkInfo.SendLevel();
        }
            
        // Mode 0 shows "Time Challenge" and any other value shows "Classic".
        modeLabel.text = networkInfo.mode != 0 ? "Classic" : "Time Challenge";
        
        ScoreManager.Reset();
    }
    
    public virtual void Update ()
    {
        // Until received info arrives, the screen keeps the state Start gave it: preview hidden
        // and the loading button shown.
        if(networkInfo.recievedInfo)
        {   
            levelSprite.spriteName = "Previewimg_multiplayer_" + networkInfo.level;
            NGUITools.SetActive(levelSprite.gameObject, true);
            
            levelLabel.text = String.Empty;
            
            // Levels 1 to 5 each have a header sprite. Any other value leaves the previous header
            // in place.
            if     (networkInfo.level == 1)   levelHeader.spriteName = "Pregame_levelheader_callup";
            else if(networkInfo.level == 2)   levelHeader.spriteName = "Pregame_levelheader_grinder";
            else if(networkInfo.level == 3)   levelHeader.spriteName = "Pregame_levelheader_dangler";
            else if(networkInfo.level == 4)   levelHeader.spriteName = "Pregame_levelheader_beauty";
            else if(networkInfo.level == 5)   levelHeader.spriteName = "Pregame_levelheader_allstar";

            // Recomputed every frame, so a mode change arriving through NetworkInfo is reflected.
            modeLabel.text = networkInfo.mode != 0 ? "Classic" : "Time Challenge";       
            
            // Both flags must be set. Redirect.level and ScoreManager.lastLevel are set before
            // LoadLevel so the next scene can read them.
            if(networkInfo.otherReady && networkInfo.ready)
            {
                Debug.Log("Attempting to load...");
                Redirect.level = networkInfo.level;
                ScoreManager.lastLevel = (Level) networkInfo.level;
                Application.LoadLevel("Redirect");       
            }
            // The checks run in priority order. The peer being ready shows start, then this side
            // being ready shows sent-ready, then level -1 shows loading. Otherwise the ready
            // button is shown.
            if(networkInfo.otherReady)      buttonSprite.spriteName = "Game_button_start";
            else if(networkInfo.ready)      buttonSprite.spriteName = "Game_button_sentready";
            else if(networkInfo.level == -1)buttonSprite.spriteName = "Game_button_loading";
            else                            buttonSprite.spriteName = "Game_button_ready";
        }
    }

    /// <summary>
    /// Each of the 50 rounds appends one goal position, one wind value and one list of obstacle
    /// positions to NetworkInfo. Index i in each list therefore describes the same round.
    /// </summary>
    virtual public void Load() {
		float maxWind = 0;
		float XRANGE = 0;
		float MINZ = 0;
		float MAXZ = 0;
		UnityScript.Lang.Array obstacles = new UnityScript.Lang.Array();
		// Fixed base point. Goals are placed relative to it, and some obstacles use its z or its
		// midpoint with the goal.
		float goalieX = -98.09470f;
		float goalieZ = -70.60333f;
		int level = networkInfo.level;
		// Each level sets the maximum wind, the half-width of the goal's x spread, and the goal's
		// z range ahead of the base point. Levels 3 to 5 also add obstacles.
		if(level == 1) {
			maxWind = 0;
			XRANGE = 5;MINZ = 10;MAXZ = 30;
		}
		if(level == 2) {
			maxWind = 0;
			XRANGE = 5;MINZ = 15;MAXZ = 35;
		}
		if(level == 3) {
			maxWind = 0.09f;
			XRANGE = 5;MINZ = 15;MAXZ = 38;
			obstacles.push (goalieA, new object[] { snowHill, snowmanA });	
		}
		if(level == 4) {
			maxWind = 0.05f;
			XRANGE = 5;MINZ = 25;MAXZ = 60;
			obstacles.push (buoy);	
		}

		if(level == 5) {
			XRANGE = 4;MINZ = 30;MAXZ = 60;
			maxWind = 0.14f;
			obstacles.push (goalieA, new object[] { goalieB, snowHill, snowmanA, snowmanB });
		}
		
		// Sorting by name fixes the obstacle order. Position i in every round's list then belongs
		// to the same obstacle.
		obstacles.Sort((object a, object b) => ((GameObject) a).name.CompareTo(((GameObject) b).name));
		UnityScript.Lang.Array posns = null;
		for (int i = 0; i < 50; i++)
		{
			// Each round gets a fresh list, so earlier rounds' pushed lists are not changed.
			posns = new UnityScript.Lang.Array();
			Vector3 goalPosn = new Vector3 (0, 0.1911247f, 0);
			// With level 1 values the x range is -98.0947 ± 5, which is -103.09 to -93.09. The z
			// range is -70.60333 + 10 to + 30, which is -60.60 to -40.60.
			goalPosn.x = goalieX + UnityEngine.Random.Range(-XRANGE, XRANGE);
			goalPosn.z = goalieZ + UnityEngine.Random.Range (MINZ, MAXZ);
			
			networkInfo.goalPosns.push(goalPosn);

			// The integer overload of Range excludes the maximum, so it returns 0 or 1. A 0 gives
			// sign +1 and a 1 gives sign -1.
			float sign = UnityEngine.Random.Range(0, 2) != 1?1:-1;
			// Wind magnitude is between 0 and maxWind. Levels 1 and 2 use 0, so they always have
			// no wind.
			float wind = sign * UnityEngine.Random.Range(0, maxWind);
			networkInfo.winds.push(wind);

			foreach(GameObject obstacle in obstacles) {
				// Midpoint in x between the base point and this round's goal. The buoy and snowmen
				// are placed near it.
				float midX = (goalieX + goalPosn.x) / 2;
				Debug.Log("OBS LENGTH: " + obstacles.length);
				string name = obstacle.name;
				// The off flag on BabeControl persists across rounds. A babe whose flag is set is
				// hidden and the flag cleared; otherwise the flag is set. Over successive rounds
				// the babe is therefore shown and hidden in turn.
				if(name == "BabeA") {
					SetPositionX(obstacle, goalPosn.x);
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalPosn.z - 15, goalPosn.z - 5));
					BabeControl script = (BabeControl)obstacle.GetComponent(typeof(BabeControl));
					if(script.off) {
						Hide(obstacle);
						script.off = false;
					}
					else
						script.off = true;
				}
				
				else if(name == "BabeB") {
					SetPositionX(obstacle, goalPosn.x);
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalieZ + 10, goalieZ + 20));
					BabeControl script = (BabeControl)obstacle.GetComponent(typeof(BabeControl));
					if(script.off) {
						Hide(obstacle);
						script.off = false;
					}
					else
						script.off = true;
				}
				
				else if(name == "SnowHill") {
					SetPositionX(obstacle, goalPosn.x + UnityEngine.Random.Range(-0.2f,  0.2f));
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalPosn.z - 0.5f, goalPosn.z - 1));
					// Range(0, 5) gives 0 to 4, so the snow hill stays visible only on 0, about
					// one round in five. The other obstacles use the same pattern: one in three
					// for GoalieA and SnowmanA, one in two for GoalieB and SnowmanB, and one in
					// four for the buoy.
					if(UnityEngine.Random.Range(0, 5) != 0) {
						Hide(obstacle);
					}
				}
				
				else if(name == "GoalieA") {
					SetPositionX(obstacle, goalPosn.x + UnityEngine.Random.Range(0.5f, 1));
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalPosn.z - 1, goalPosn.z - 2));
					if(UnityEngine.Random.Range(0, 3) != 0) {
						Hide(obstacle);
					}					
				}
				
				else if(name == "GoalieB") {
					SetPositionX(obstacle, goalPosn.x + UnityEngine.Random.Range(-1, -0.5f));
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalPosn.z - 3, goalPosn.z - 5));
					if(UnityEngine.Random.Range(0, 2) != 0) {
						Hide(obstacle);
					}				
				}
				
				else if(name == "Buoy") {
					// The integer offset is 0 or 1. It is subtracted when the midpoint is at or
					// right of the goal and added otherwise, so the buoy shifts toward the goal's
					// side.
					SetPositionX(obstacle, midX + (midX >= goalPosn.x ? -UnityEngine.Random.Range(0, 2) : UnityEngine.Random.Range(0, 2)));
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalieZ + 20, goalPosn.z - 20));
					if(UnityEngine.Random.Range(0, 4) != 0) {
						Hide(obstacle);
					}				
				}
				
				else if(name == "SnowmanA") {
					SetPositionX(obstacle, midX + (midX >= goalPosn.x ? -UnityEngine.Random.Range(0, 2) : UnityEngine.Random.Range(0, 2)));
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalieZ + 10, goalieZ + 15));
					if(UnityEngine.Random.Range(0, 3) != 0) {
						Hide(obstacle);
					}					
				}
				
				else if(name == "SnowmanB") {
					SetPositionX(obstacle, midX + (midX >= goalPosn.x ? -UnityEngine.Random.Range(0, 2) : UnityEngine.Random.Range(0, 2)));
					SetPositionZ(obstacle, UnityEngine.Random.Range(goalieZ + 16, goalieZ + 20));
					if(UnityEngine.Random.Range(0, 2) != 0) {
						Hide(obstacle);
					}					
				}
				// The position is read after any Hide call. A hidden obstacle is therefore
				// recorded at x and z of -300.
				posns.push(obstacle.transform.position);
				Debug.Log("POSN: " + obstacle.transform.position.x + ", " + obstacle.transform.position.y + ", " + obstacle.transform.position.z);
			}
			// One list per round, in sorted obstacle order.
			networkInfo.obstaclePosns.push(posns);
		}
	}

	/// <summary>
	/// Transform.position is a struct value. It is read into a copy, changed, and written back,
	/// because the coordinate cannot be set on the property directly.
	/// </summary>
	private void SetPositionX(GameObject o, float value) {
		Vector3 posn = o.transform.position;
		posn.x = value;
		o.transform.position = posn;
	}

	private void SetPositionZ(GameObject o, float value) {
		Vector3 posn = o.transform.position;
		posn.z = value;
		o.transform.position = posn;
	}

	/// <summary>
	/// Moves the object to x and z of -300 and keeps its y, instead of deactivating it. The caller
	/// then records that position.
	/// </summary>
	virtual public void Hide(GameObject o) {
		Vector3 posn = o.transform.position;
		posn.x = -300;
		o.transform.position = posn;
		
		posn = o.transform.position;
		posn.z = -300;
		o.transform.position = posn;
	}
}
