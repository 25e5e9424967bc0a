/*
 * Drives an in-game NGUI overlay. Start looks up labels, sprites and popup objects by name or tag,
 * hides every popup at zero scale, and lays out the controls for handedness and for networked or
 * solo play. Update then runs every frame: it copies values from ScoreManager, TimeManager,
 * PuckControl and NetworkInfo into the labels, starts popup coroutines for one-frame event flags,
 * and clears those flags at the end of the same frame. The popup coroutines share one show, grow,
 * hold, collapse and hide pattern, and goalShowing is the only state they share, letting a running
 * goal popup suppress a miss popup.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
 
public class HUD : MonoBehaviour
{

	UILabel scoreLabel;
	UILabel highscoreLabel;
	UILabel timeLabel;
	UILabel windLabel;
	UILabel accuracyLabel;
	UISprite windSprite;
	TimeManager timeScript;
	PuckControl puckScript;
	NetworkInfo networkInfo;
	UILabel turnLabel;
	UILabel countDownLabel;	
	
	/// <summary>
	/// Popup pools filled by tag in Start; goal, miss and bonus popups are picked at random, score
	/// popups by fixed index.
	/// </summary>
	GameObject[] goalPopups;
	GameObject[] bonusPopups;
	GameObject[] scorePopups;
	GameObject[] missPopups;	
	GameObject postGoalPopup;
	GameObject postMissPopup;
	GameObject time3Popup;
	GameObject time5Popup;
	GameObject timeBonus5Popup;
	GameObject timeBonus10Popup;
	GameObject timeBonus15Popup;
	UISprite voiceIcon;
	
	UILabel currentCoinLabel;
	
	/// <summary>
	/// True while a goal or post-goal popup is running; DisplayMissPopup checks it so a miss popup
	/// does not start over a goal.
	/// </summary>
	public bool goalShowing;
	
	/// <summary>
	/// All lookups use GameObject.Find, which only finds active objects, so every named object must
	/// be active in the scene when Start runs.
	/// </summary>
	public void  Start (){
		currentCoinLabel = (UILabel)GameObject.Find("CurrentCoinLabel").GetComponent(typeof(UILabel));
		
		voiceIcon = (UISprite)GameObject.Find("VoiceIcon").GetComponent(typeof(UISprite));		
		
		postGoalPopup = GameObject.Find("PostGoal");		
		// A duration of 0 sets the scale to zero at once, so each display coroutine can tween the
		// popup up from nothing after activating it.
		TweenScale.Begin(postGoalPopup, 0.0f, new Vector3(0.0f, 0.0f, 1));
		NGUITools.SetActive(postGoalPopup, false);
		
		postMissPopup = GameObject.Find("PostMiss");		
		TweenScale.Begin(postMissPopup, 0.0f, new Vector3(0.0f, 0.0f, 1));
		NGUITools.SetActive(postMissPopup, false);
		

		timeBonus5Popup = GameObject.Find("Time5");
		TweenScale.Begin(timeBonus5Popup, 0.0f, new Vector3(0.0f, 0.0f, 1));
		NGUITools.SetActive(timeBonus5Popup, false);
		
		timeBonus10Popup = GameObject.Find("Time10");
		TweenScale.Begin(timeBonus10Popup, 0.0f, new Vector3(0.0f, 0.0f, 1));
		NGUITools.SetActive(timeBonus10Popup, false);	

		timeBonus15Popup = GameObject.Find("Time15");
		TweenScale.Begin(timeBonus15Popup, 0.0f, new Vector3(0.0f, 0.0f, 1));
		NGUITools.SetActive(timeBonus15Popup, false);	
		
		// Tagged popups are gathered in whatever order the scene search returns them.
		goalPopups = GameObject.FindGameObjectsWithTag("GoalPopup");
		
		missPopups = GameObject.FindGameObjectsWithTag("MissPopup");
		
		bonusPopups = GameObject.FindGameObjectsWithTag("BonusPopup");
		
		scorePopups = GameObject.FindGameObjectsWithTag("ScorePopup");
				
		// Sorting by name fixes the order, so indices 0, 1 and 2 used by DisplayBonusPopup,
		// DisplayPostScorePopup and DisplayCanPopup pick the same objects each run.
		System.Array.Sort(scorePopups, delegate (GameObject a, GameObject b) { return a.name.CompareTo(b.name); });
		
		foreach(GameObject go in goalPopups){
			TweenScale.Begin(go, 0.0f, new Vector3(0.0f, 0.0f, 1));
			NGUITools.SetActive(go, false);
		}
		
		foreach(GameObject go in bonusPopups){
			TweenScale.Begin(go, 0.0f, new Vector3(0.0f, 0.0f, 1));
			NGUITools.SetActive(go, false);
		}

		foreach(GameObject go in scorePopups){
			TweenScale.Begin(go, 0.0f, new Vector3(0.0f, 0.0f, 1));		
			NGUITools.SetActive(go, false);
		}
				
		foreach(GameObject go in missPopups){
			TweenScale.Begin(go, 0.0f, new Vector3(0.0f, 0.0f, 1));
			NGUITools.SetActive(go, false);
		}
					
		windSprite = (UISprite)GameObject.Find("WindSprite").GetComponent(typeof(UISprite));
		scoreLabel = (UILabel)GameObject.Find("Score").GetComponent(typeof(UILabel));
		highscoreLabel = (UILabel)GameObject.Find("Highscore").GetComponent(typeof(UILabel));
		timeLabel = (UILabel)GameObject.Find("Time").GetComponent(typeof(UILabel));
		windLabel = (UILabel)GameObject.Find("Wind").GetComponent(typeof(UILabel));
		accuracyLabel = (UILabel)GameObject.Find("Accuracy").GetComponent(typeof(UILabel));
		networkInfo = (NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
		timeScript = (TimeManager)GameObject.Find("TimeManager").GetComponent("TimeManager");
		puckScript = (PuckControl)GameObject.Find("Puck").GetComponent("PuckControl");
		// The high score is filled in here only while the single-player game-over screen is
		// hidden.
		if(GameOverManager.show == false){
			highscoreLabel.text = ScoreManager.Highscore().ToString();
		}
		turnLabel = (UILabel)GameObject.Find("TurnLabel").GetComponent(typeof(UILabel));
		turnLabel.text = "";

		countDownLabel = (UILabel)GameObject.Find("CountDown").GetComponent(typeof(UILabel));
		countDownLabel.text = "";
		if(GameOverManager.show == false && NetworkGameOverManager.show == false)
		currentCoinLabel.text = "10"; //always start at 10 per acting on current score of NONE
		
		UISprite camSprite = null;
		UIAnchor camAnchor = null;
		
		// A nonzero Lefthanded preference pins the camera control to the bottom-right corner,
		// otherwise bottom-left; both branches move the puck control to x = 2000.
		if (PlayerPrefs.GetInt("Lefthanded") != 0)
		{
			GameObject puckControl = GameObject.Find("HUDPuckControl");
			GameObject cameraControl =  GameObject.Find("HUDCameraControl");
			
			camSprite = (UISprite)cameraControl.GetComponent(typeof(UISprite));
			camAnchor = (UIAnchor)cameraControl.GetComponent(typeof(UIAnchor));
													
			if(camSprite)
				camSprite.pivot = UIWidget.Pivot.BottomRight;
				
			if(camAnchor)
				camAnchor.side = UIAnchor.Side.BottomRight;

			Vector3 posn = puckControl.transform.localPosition;
			posn.x = 2000;		
			
			puckControl.transform.localPosition = posn;
		}
		
		else
		{		
			GameObject puckControl = GameObject.Find("HUDPuckControl");
			GameObject cameraControl =  GameObject.Find("HUDCameraControl");
			
			camSprite = (UISprite)cameraControl.GetComponent(typeof(UISprite));
			camAnchor = (UIAnchor)cameraControl.GetComponent(typeof(UIAnchor));
			
			if(camSprite)
				camSprite.pivot = UIWidget.Pivot.BottomLeft;
				
			if(camAnchor)
				camAnchor.side = UIAnchor.Side.BottomLeft;
			
			
			Vector3 posn = puckControl.transform.localPosition;
			posn.x = 2000;		
			
			puckControl.transform.localPosition = posn;
		}

		
		// Networked play removes the pause button and shows the multiplayer score panel; solo play
		// removes the back button and shows the single score panel.
		if(networkInfo.connected == true){
			Debug.Log("NET CONNECTED");
			Destroy(GameObject.Find("PauseButton"));
			NGUITools.SetActive(GameObject.Find("ScoreHolder"), false);
			NGUITools.SetActive(GameObject.Find("MultiplayerScoreHolder"), true);
			
		} else {
			Debug.Log("NOT CONNECTED");
			Destroy(GameObject.Find("BackButton"));
			NGUITools.SetActive(GameObject.Find("ScoreHolder"), true);
			NGUITools.SetActive(GameObject.Find("MultiplayerScoreHolder"), false);
	
		}
			
		
	}

	/// <summary>
	/// Which labels get written depends on the connection, network mode 1 and the two game-over
	/// flags; the event flags read below are cleared at the end so each event starts its popup
	/// once.
	/// </summary>
	public void  Update (){
		// Coins are recomputed from the last level and the current score each frame while no
		// game-over screen shows.
		if(GameOverManager.show == false && NetworkGameOverManager.show == false)
		currentCoinLabel.text = StoreManager.getCoins((int)ScoreManager.lastLevel, ScoreManager.score).ToString();
	
		if(networkInfo.connected == true){
			if(networkInfo.oppVoice == false){
				voiceIcon.spriteName = "icon_opponent_voicechat_off";
			} else {
				voiceIcon.spriteName = "icon_opponent_voicechat_on";
			}
		}
		
		
		
		// With no shots the division is 0/0, so the zero check below replaces the result;
		// otherwise the percentage is truncated, e.g. 2 made of 3 gives 66.6, shown as 2/3 - 66%.
		double average = (((double)ScoreManager.shotsMade / (double)ScoreManager.shots) * 100);		
		int meanNumber = (int) average;
		if(ScoreManager.shots == 0){
			meanNumber = 0;
		}
		accuracyLabel.text = ScoreManager.shotsMade + "/" + ScoreManager.shots + " - " + meanNumber + "%";
		
		string newWord;	
		// In connected mode 1 the opponent's score is shown as a word and pulsed on change; in
		// other connected modes it is a plain number; offline the high score shows unless NoTime
		// is set or a game-over screen is up.
		if(networkInfo.connected == true){
			if(networkInfo.connected == true && networkInfo.mode == 1){
				newWord = GetWord(networkInfo.opponentsScore);
				if(newWord != highscoreLabel.text){
					highscoreLabel.text = newWord;
					// A near-zero duration snaps the label to 22 before it grows to 40 over half a
					// second.
					TweenScale.Begin(highscoreLabel.gameObject, 0.0000001f, new Vector3(22f, 22f, 1));
					TweenScale.Begin(highscoreLabel.gameObject, 0.5f, new Vector3(40f, 40f, 1));
				} 
				
				// Once the grow tween reaches 40 the label shrinks back to 20, giving a single
				// pulse per change.
				if(highscoreLabel.gameObject.transform.localScale == new Vector3(40f, 40f, 1)){
					TweenScale.Begin(highscoreLabel.gameObject, 0.5f, new Vector3(20f, 20f, 1));
				}
				
			} else {
				highscoreLabel.text = networkInfo.opponentsScore.ToString();
			}
		} else {			
			if(PlayerPrefs.GetInt("NoTime") == 0)
			if(GameOverManager.show == false && NetworkGameOverManager.show == false) 
			highscoreLabel.text = ScoreManager.Highscore().ToString();
		}
		if(networkInfo.connected == true && networkInfo.mode == 1){
			// In mode 1 the player's made shots are shown as a word, with the same pulse as the
			// opponent label.
			newWord = GetWord((int)ScoreManager.shotsMade);
			if(newWord != scoreLabel.text){
				scoreLabel.text = newWord;
				TweenScale.Begin(scoreLabel.gameObject, 0.0000001f, new Vector3(22f, 22f, 1));
				TweenScale.Begin(scoreLabel.gameObject, 0.5f, new Vector3(40f, 40f, 1));
			} 
			
			if(scoreLabel.gameObject.transform.localScale == new Vector3(40f, 40f, 1)){
				TweenScale.Begin(scoreLabel.gameObject, 0.5f, new Vector3(20f, 20f, 1));
			}
		} else {
			if(GameOverManager.show == false && NetworkGameOverManager.show == false) 
			scoreLabel.text = string.Empty + ScoreManager.score;
			
		}

		
		if(networkInfo.connected == true && networkInfo.mode == 1){
			string newText =  (networkInfo.myTurn == false) ? "Opponents Turn" : "Your Turn";			
			if(turnLabel.text != newText){
				turnLabel.text = newText;
				TweenScale.Begin(turnLabel.gameObject, 0.0000001f, new Vector3(20f, 20f, 1));
				TweenScale.Begin(turnLabel.gameObject, 0.5f, new Vector3(40f, 40f, 1));
			}
			if(turnLabel.gameObject.transform.localScale == new Vector3(40f, 40f, 1)){
				TweenScale.Begin(turnLabel.gameObject, 0.5f, new Vector3(20f, 20, 1));
			}
		}
		
		// Mode 1 has no clock or countdown; otherwise the remaining time shows with two digits,
		// e.g. 7 seconds as 07, in NGUI's red colour code under 10 seconds unless TimeManager's
		// noTime is set.
		if(networkInfo.connected == true && networkInfo.mode == 1){
			timeLabel.text = "";
			countDownLabel.text = "";
		} else {
			if(timeScript.timeRemaining < 10 && timeScript.noTime == false){
				timeLabel.text = "[FF0000]" + timeScript.timeRemaining.ToString("00");
			} else {
				timeLabel.text = "[FFFFFF]" + timeScript.timeRemaining.ToString("00");
			}
		}

		
		// Only the sign of the horizontal wind picks an arrow; a wind of exactly zero hides it.
		if(puckScript.wind.x > 0){
			NGUITools.SetActive(windSprite.gameObject, true);
			windSprite.spriteName = "Wind_direction_arrowright";
		} else if(puckScript.wind.x < 0){
			NGUITools.SetActive(windSprite.gameObject, true);
			windSprite.spriteName = "Wind_direction_arrowleft";
		} else {
			NGUITools.SetActive(windSprite.gameObject, false);
		}
		
		// Speed is the horizontal wind scaled by 500 and shown with at least two digits, e.g.
		// -0.01 gives 05mph.
		windLabel.text = "Wind: " + Mathf.Abs(puckScript.wind.x * 500).ToString("00") + "mph ";
		
		// A countdown of -1 means none is running, 0 shows GO!, and any other value is shown as
		// is.
		if(timeScript.countDown == -1){
			countDownLabel.text = "";
		} else if(timeScript.countDown == 0){
			countDownLabel.text = "GO!";
		} else {
			countDownLabel.text = "" + timeScript.countDown;
		}
		
		if(networkInfo.connected == true && networkInfo.mode == 1)
		countDownLabel.text = "";		
		
		// At most one time-bonus popup starts per frame, checked in the order 5, 10, 15, and none
		// in mode 1.
		if(networkInfo.mode != 1){
			if(timeScript.bonus5){
				StartCoroutine(DisplayTimeBonus5Popup());
			} else if(timeScript.bonus10){
				StartCoroutine(DisplayTimeBonus10Popup());
			} else if(timeScript.bonus15){
				StartCoroutine(DisplayTimeBonus15Popup());
			}
		}
		
		// A bonus streak takes priority over a goal, which takes priority over a miss streak; a
		// goal that hit the post also starts the post-goal popup alongside the goal popup.
		if(ScoreManager.bonusStreak){
			StartCoroutine(DisplayBonusPopup());
		} else if(ScoreManager.goalMade){
			if(ScoreManager.hitPost){
				StartCoroutine(DisplayPostGoalPopup());
				ScoreManager.postMissed  = false;
			}
			StartCoroutine(DisplayGoalPopup());
		} else if(ScoreManager.missStreak){
			StartCoroutine(DisplayMissPopup());
		}
		// The can popup is independent of the chain above and can start in the same frame.
		if (ScoreManager.canMade)
		{
			StartCoroutine(DisplayCanPopup());
		}
		
		// Clearing every event flag here makes them one-frame signals; without it each later frame
		// would start another copy of the same popup coroutine.
		ScoreManager.postGoal = false;
		ScoreManager.postMissed = false;
		ScoreManager.bonusStreak = false;
		ScoreManager.goalMade = false;
		ScoreManager.missStreak = false;
		ScoreManager.canMade = false;
		timeScript.penalty3 = false;
		timeScript.penalty5 = false;
		timeScript.bonus5 = false;
		timeScript.bonus10 = false;
		timeScript.bonus15 = false;
		
		// Offline the voice icon is hidden every frame; the sprite swap above only runs when
		// connected.
		if(networkInfo.connected == false){
			NGUITools.SetActive(voiceIcon.gameObject, false);
		}
	}
	
	/// <summary>
	/// Each display coroutine activates its popup, waits 0.1 s, grows it over 0.2 s, holds about a
	/// second, snaps it back to zero and deactivates it a second later, about 2.1 s in all.
	/// </summary>
	public IEnumerator DisplayTimeBonus5Popup(){
		NGUITools.SetActive(timeBonus5Popup, true);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(timeBonus5Popup, 0.2f, new Vector3(60f, 50f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(timeBonus5Popup, 0.0001f, new Vector3(0f, 0f, 1));
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(timeBonus5Popup, false);		
	}

	public IEnumerator DisplayTimeBonus10Popup(){
		NGUITools.SetActive(timeBonus10Popup, true);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(timeBonus10Popup, 0.2f, new Vector3(80f, 50f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(timeBonus10Popup, 0.0001f, new Vector3(0f, 0f, 1));
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(timeBonus10Popup, false);		
	}

	public IEnumerator DisplayTimeBonus15Popup(){
		NGUITools.SetActive(timeBonus15Popup, true);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(timeBonus15Popup, 0.2f, new Vector3(80f, 50f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(timeBonus15Popup, 0.0001f, new Vector3(0f, 0f, 1));
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(timeBonus15Popup, false);		
	}
	
	/// <summary>
	/// These two only tween scale and never change the active state, unlike the other popups.
	/// </summary>
	public IEnumerator DisplayTime3Popup(){
		TweenScale.Begin(time3Popup, 0.2f, new Vector3(60f, 50f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(time3Popup, 0.0001f, new Vector3(0f, 0f, 1));		
	}

	public IEnumerator DisplayTime5Popup(){
		Debug.Log("Time5");
		TweenScale.Begin(time5Popup, 0.2f, new Vector3(60f, 50f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(time5Popup, 0.0001f, new Vector3(0f, 0f, 1));		
	}

	/// <summary>
	/// Sets goalShowing for its whole run, so any miss popup started meanwhile is skipped.
	/// </summary>
	public IEnumerator DisplayPostGoalPopup(){
		goalShowing = true;
		NGUITools.SetActive(postGoalPopup, true);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(postGoalPopup, 0.2f, new Vector3(300f, 125f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(postGoalPopup, 0.0001f, new Vector3(0f, 0f, 1));
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(postGoalPopup, false);
		goalShowing = false;
	}
	
	public IEnumerator DisplayPostMissPopup(){
		NGUITools.SetActive(postMissPopup, true);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(postMissPopup, 0.2f, new Vector3(200f, 100f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(postMissPopup, 0.0001f, new Vector3(0f, 0f, 1));
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(postMissPopup, false);
	}

	
	public IEnumerator DisplayGoalPopup(){
		goalShowing = true;
		// Random.Range with int arguments excludes the upper bound, so any index from 0 to Length
		// - 1 can come up.
		GameObject gp = goalPopups[Random.Range(0, goalPopups.Length)];
		NGUITools.SetActive(gp, true);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(gp, 0.2f, new Vector3(300f, 125f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(gp, 0.0001f, new Vector3(0f, 0f, 1));	
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(gp, false);	
		goalShowing = false;
	}
	
	public IEnumerator DisplayMissPopup(){
		// goalShowing is checked only once at the start; a goal that begins later does not stop a
		// miss popup already showing.
		if(!goalShowing){
			GameObject mp = missPopups[Random.Range(0, missPopups.Length)];
			NGUITools.SetActive(mp, true);
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(mp, 0.2f, new Vector3(300f, 125f, 1));
			yield return new WaitForSeconds(1f);
			TweenScale.Begin(mp, 0.0001f, new Vector3(0f, 0f, 1));	
			yield return new WaitForSeconds(1f);
			NGUITools.SetActive(mp, false);	
		}
	}

	/// <summary>
	/// In mode 1 the waits still run but the score popup is never shown.
	/// </summary>
	public IEnumerator DisplayPostScorePopup(){
		GameObject sp = scorePopups[1];
		if(networkInfo.mode != 1) NGUITools.SetActive(sp, true);
		yield return new WaitForSeconds(0.1f);
		if(networkInfo.mode != 1) TweenScale.Begin(sp, 0.2f, new Vector3(125f, 100f, 1));
		yield return new WaitForSeconds(1f);
		if(networkInfo.mode != 1) TweenScale.Begin(sp, 0.0001f, new Vector3(0f, 0f, 1));	
		yield return new WaitForSeconds(1f);
		if(networkInfo.mode != 1) NGUITools.SetActive(sp, false);	
	}
	
	public IEnumerator DisplayBonusPopup(){
		GameObject bp = bonusPopups[Random.Range(0, bonusPopups.Length)];
		GameObject sp = null;
		
		// Multiplier 3 picks score popup 0, 6 picks 1 and 0 picks 2, relying on the name sort in
		// Start.
		int multiplier = ScoreManager.multiplier;
		if(multiplier == 3)
			sp = scorePopups[0];
		
		if(multiplier == 6)
			sp = scorePopups[1];
		
		if(multiplier == 0)
			sp = scorePopups[2];
		
		NGUITools.SetActive(bp, true);
		// The bonus popup shows in every mode, while the paired score popup shows only outside
		// mode 1.
		if(networkInfo.mode != 1) NGUITools.SetActive(sp, true);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(bp, 0.2f, new Vector3(300f, 125f, 1));
		if(networkInfo.mode != 1) TweenScale.Begin(sp, 0.2f, new Vector3(125f, 100f, 1));
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(bp, 0.0001f, new Vector3(0f, 0f, 1));		
		if(networkInfo.mode != 1) TweenScale.Begin(sp, 0.0001f, new Vector3(0f, 0f, 1));	
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(bp, false);
		if(networkInfo.mode != 1) NGUITools.SetActive(sp, false);	
	}
	
	public IEnumerator DisplayCanPopup(){
		// Uses the first score popup by name order, the same one a multiplier of 3 shows.
		GameObject sp = scorePopups[0];				
		if(networkInfo.mode != 1) NGUITools.SetActive(sp, true);
		yield return new WaitForSeconds(0.1f);
		if(networkInfo.mode != 1) TweenScale.Begin(sp, 0.2f, new Vector3(125f, 100f, 1));
		yield return new WaitForSeconds(1f);
		if(networkInfo.mode != 1) TweenScale.Begin(sp, 0.0001f, new Vector3(0f, 0f, 1));	
		yield return new WaitForSeconds(1f);
		if(networkInfo.mode != 1) NGUITools.SetActive(sp, false);	
	}

	
	/// <summary>
	/// Turns a count into a prefix of one of three words, cycling every 19: count mod 19 of 0 to 8
	/// gives that many letters of GONGSHOW, 9 to 14 gives 1 to 6 letters of SAUCER, 15 to 18 gives
	/// 1 to 4 letters of KING. E.g. 11 gives SAU, and 27 wraps to 8, the full GONGSHOW.
	/// </summary>
	public string GetWord(int score){
		string newWord = null;
		int amt;
		score %= 19;
		if(score <= 8){
			newWord = "GONGSHOW";
			amt = score;
		} else if(score > 8 && score <= 14){
			newWord = "SAUCER";
			amt = score - 8;
		} else {
			newWord = "KING";
			amt = score - 14;
		}
		return newWord.Substring(0, amt);
	}
}
