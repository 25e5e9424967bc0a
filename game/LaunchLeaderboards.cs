using UnityEngine;

/// <summary>
/// Reads the five stored high scores; a level with no saved score counts as 0.
/// </summary>
[System.Serializable]
public class LaunchLeaderboards : MonoBehaviour
{
	public virtual void  OnClick (){
		int firstRun = PlayerPrefs.GetInt("HighscoreLevel1", 0);
		int secondRun = PlayerPrefs.GetInt("HighscoreLevel2", 0);
		int previousRun3 = PlayerPrefs.GetInt("HighscoreLevel3", 0);
		int previousRun4 = PlayerPrefs.GetInt("HighscoreLevel4", 0);
		int previousRun5 = PlayerPrefs.GetInt("HighscoreLevel5", 0);
	}
}
