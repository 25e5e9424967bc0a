/*
 * On click, reads the stored high scores for levels 1 to 5 from PlayerPrefs into local variables,
 * using 0 for any key that is missing.
 */
using UnityEngine;

[System.Serializable]
public class LaunchLeaderboards : MonoBehaviour
{
	public virtual void  OnClick (){
		int highscore1 = PlayerPrefs.GetInt("HighscoreLevel1", 0);
		int highscore2 = PlayerPrefs.GetInt("HighscoreLevel2", 0);
		int highscore3 = PlayerPrefs.GetInt("HighscoreLevel3", 0);
		int highscore4 = PlayerPrefs.GetInt("HighscoreLevel4", 0);
		int highscore5 = PlayerPrefs.GetInt("HighscoreLevel5", 0);
	}
}
