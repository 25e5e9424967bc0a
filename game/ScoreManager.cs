/*
 * Keeps scoring state in static fields shared by every caller, and has static methods that change
 * it on goals and misses. Other methods read and store the high score for each level, reset the
 * round and decide unlocking. Highscore persists through PlayerPrefs under "Highscore" plus the
 * level name.
 */
using UnityEngine;

[System.Serializable]
public class ScoreManager : MonoBehaviour {
	[System.NonSerialized]
	public static int pointsPerGoal = 100;
	[System.NonSerialized]
	public static int pointsPerMiss;
	[System.NonSerialized]
	public static int pointsPerSecond = 100;
	[System.NonSerialized]
	public static int score;
	[System.NonSerialized]
	public static int timeBonus;
	[System.NonSerialized]
	public static int multiplier;
	[System.NonSerialized]
	public static float shots;
	[System.NonSerialized]
	public static float shotsMade;
	[System.NonSerialized]
	public static int misses;
	[System.NonSerialized]
	public static Level lastLevel;
	[System.NonSerialized]
	public static bool goalMade;
	[System.NonSerialized]
	public static bool bonusStreak;
	[System.NonSerialized]
	public static bool missStreak;
	[System.NonSerialized]
	public static bool missable;
	[System.NonSerialized]
	public static bool hitPost;
	[System.NonSerialized]
	public static bool showCelly;
	[System.NonSerialized]
	public static bool postGoal;
	[System.NonSerialized]
	public static bool postMissed;
	[System.NonSerialized]
	public static bool goal;
	[System.NonSerialized]
	public static bool canMade;
	[System.NonSerialized]
	public static float maxBonus = 2000;
	/// <summary>
	/// Adds 10 per unit of distance and 50 per obstacle. The 3rd, 6th and 10th goal in the
	/// multiplier count add 100, 250 and 500; the 10th goal also resets the count. Example:
	/// distance 20, one obstacle, third goal gives 200 + 50 + 100 = 350. A post hit adds 250 more.
	/// </summary>
	public static void  Score ( int distance ,   int obstacles  ){
		ScoreManager.goalMade = true;
		ScoreManager.postMissed = false;
		ScoreManager.multiplier++;
		ScoreManager.goal = true;
		int points = 0;
		points += 10*distance;
		points+=50*obstacles;
		switch(ScoreManager.multiplier){
			case 3: points+=100; ScoreManager.bonusStreak = true; ScoreManager.showCelly = true;break;
			case 6: points+=250; ScoreManager.bonusStreak = true; ScoreManager.showCelly = true;break;
			case 10: points+=500; ScoreManager.multiplier=0; ScoreManager.bonusStreak = true; ScoreManager.showCelly = true;break;
			default: points+=0;break;
		}
		ScoreManager.score += points;
		ScoreManager.misses = 0;
		if(ScoreManager.hitPost){
			ScoreManager.score += 250;
		}
	}
	
	/// <summary>
	/// A miss is charged only while missable is set, and clearing it charges one shot once;
	/// pointsPerMiss starts at 0 because it has no initializer. At the fourth counted miss in a row
	/// (misses &gt; 3) it sets missStreak and plays a boo.
	/// </summary>
	public static void  Miss (){
		if(ScoreManager.hitPost){
			ScoreManager.postGoal = false;
			ScoreManager.goalMade = false;
		}
		if(ScoreManager.missable){
			ScoreManager.missable = false;
			ScoreManager.score -= ScoreManager.pointsPerMiss;
			ScoreManager.misses++;
			if(ScoreManager.misses > 3){
				ScoreManager.missStreak = true;
				SoundManager soundMGR = (SoundManager)GameObject.FindGameObjectWithTag("SoundMGR").GetComponent(typeof(SoundManager));
				soundMGR.Play("boo");
			}
		}
		else{
			ScoreManager.postMissed = false;
		}
	}
	
	/// <summary>
	/// If the current score is equal to or above the stored one, it is saved and returned.
	/// </summary>
	public static int Highscore (){
		Level level = ScoreManager.lastLevel;
		int highscore = PlayerPrefs.GetInt(("Highscore" + level));
		int highest;
		if(highscore > ScoreManager.score){
			highest = highscore;
		}
		else{
			PlayerPrefs.SetInt(("Highscore" + level),ScoreManager.score);
			highest = ScoreManager.score;
		}
		return highest;
	}
	
	public static void  Reset (){
		ScoreManager.score = 0;
		ScoreManager.multiplier = 0;
		ScoreManager.shots = 0;
		ScoreManager.shotsMade = 0;
		ScoreManager.timeBonus = 0;	
		ScoreManager.misses = 0;
	}
	
	/// <summary>
	/// Levels not listed never unlock; example: Level3 unlocks at 5000 or more.
	/// </summary>
	public static bool Unlock () {
		Debug.Log(("LEVEL: " + ScoreManager.lastLevel));
		bool unlock = false;
		switch(ScoreManager.lastLevel){
			case Level.Level1: unlock = ScoreManager.score >= 2000; break;
			case Level.Level2: unlock = ScoreManager.score >= 4000; break;
			case Level.Level3: unlock = ScoreManager.score >= 5000; break;
			case Level.Level4: unlock = ScoreManager.score >= 7000; break;
			case Level.Level5: unlock = ScoreManager.score >= 8000; break;
		}
		
		return unlock;
	}
}
