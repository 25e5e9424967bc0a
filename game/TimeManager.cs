/*
 * Runs the round timer: 60 seconds, or no limit when the NoTime preference is 1. In a connected
 * game network mode 1 sets no limit instead. When connected, FixedUpdate waits until
 * networkInfo.time, which Start sets 5 seconds ahead, and reports the seconds left in countDown.
 * After that, or at once offline, the CountDown coroutine is started once. Update raises game over
 * when time is out and the puck is at rest. Score and Penalty adjust the remaining time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeManager : MonoBehaviour {
	public int startTime;
	public int timeRemaining;
	public bool noTime;

	public int countDown;
	private int initTime;
	private NetworkInfo networkInfo;
	private bool started;
	private SoundManager soundMGR;
	private PuckControl puck;
	public bool penalty3;
	public bool penalty5;
	
	public bool bonus5;
	public bool bonus10;
	public bool bonus15;
	
	// Use this for initialization
	public TimeManager () {
		startTime = 60;//seconds
		timeRemaining = startTime;
		countDown = -1;
	}
	
	// Use this for initialization
	void  Start (){
		networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
		soundMGR = (SoundManager) GameObject.FindGameObjectWithTag("SoundMGR").GetComponent(typeof(SoundManager));
		puck = (PuckControl) GameObject.Find("Puck").GetComponent(typeof(PuckControl));
		noTime = PlayerPrefs.GetInt("NoTime") == 1;
		// When connected, the network mode replaces the NoTime preference: mode 1 means no limit,
		// any other mode 60 seconds.
		if (networkInfo.connected) if (networkInfo.mode == 1) noTime = true; else noTime = false;
		if (noTime) {
			startTime = 0;
			timeRemaining = 0;
		} else {
			startTime = 60;
			timeRemaining = 60;
		}
		initTime = startTime;
		networkInfo.time = System.DateTime.UtcNow.AddSeconds(5);

	}
	
	void FixedUpdate() {
		if (!networkInfo.connected || (networkInfo.connected && networkInfo.time < System.DateTime.UtcNow)) {
			if (!started)  {
				StartCoroutine(CountDown ());
				started = true;
			}
		} else {
			// Seconds is the seconds component of the difference, which is correct here because
			// the wait is under a minute.
			countDown = (networkInfo.time - System.DateTime.UtcNow).Seconds;
			if (countDown == 0) StartCoroutine(EndCountDown ());
		}
	}
	
	public IEnumerator EndCountDown () {
		yield return new WaitForSeconds(1f);
		countDown = -1;
	}

	
	// Update is called once per frame
	void  Update (){
		if (started && !noTime && timeRemaining == 0 && !puck.hit && puck.stationary()) {
			if (networkInfo.connected)
				NetworkGameOverManager.show = true;
			else
				GameOverManager.show = true;
		}
	}
	
	public void Score(int distance){
		if (!GameOverManager.show && !NetworkGameOverManager.show && !noTime && !networkInfo.connected) {		
			int score = 0;
			if(distance < 20){
				score = 5;
				bonus5 = true;
			}
			else if (distance >= 20 && distance < 50){
				score = 10;
				bonus10 = true;
			}
			else if (distance >= 50){
				score = 15;
				bonus15 = true;
			}
			// Only offline timed games earn time. Example: distance 30 adds 10, and 55 becomes 60
			// because the clamp caps at startTime and floors at 1.
			timeRemaining = Mathf.Clamp (timeRemaining+score,1,startTime);
		}
	}
	
	public IEnumerator CountDown () {

		while (!GameOverManager.show && !NetworkGameOverManager.show) {
			yield return new WaitForSeconds (1f);
			// The beep sounds at 9 down to 1 seconds left, not at 0.
			timeRemaining = Mathf.Clamp (timeRemaining-1, 0, startTime);
			if (timeRemaining < 10 && timeRemaining > 0) soundMGR.Play("beep");
		}	
	}
	
	public void  Penalty (int seconds){
		penalty3 = seconds == 3;
		penalty5 = seconds == 5;
		// The floor of 1 keeps a penalty from ending the round by itself; only the countdown
		// reaches 0.
		timeRemaining = Mathf.Clamp (timeRemaining-seconds, 1, startTime);
	}
}
