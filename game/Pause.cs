/*
 * Toggles a pause menu on click, freezing game time except when the menu object is named
 * NetworkPauseMenu.
 */
using UnityEngine;

[System.Serializable]
 
public class Pause : MonoBehaviour {
	/// <summary>
	/// Static, so shared by every instance; Start hides the menu only when not paused.
	/// </summary>
	[System.NonSerialized]
	public static bool paused;
	
	public GameObject pauseMenu;

	public void  Start (){
		if(paused == false) NGUITools.SetActive(pauseMenu, false);
	}
	public void  OnClick (){
		if(GameOverManager.show == false && NetworkGameOverManager.show == false){
			if(paused == true){
				Debug.Log("UNPausing");
				if(pauseMenu.name != "NetworkPauseMenu") Time.timeScale = 1;
				paused = false;
				NGUITools.SetActive(pauseMenu, false);
			} else {
				Debug.Log("Pausing");
				if(pauseMenu.name != "NetworkPauseMenu") Time.timeScale = 0;
				paused = true;
				NGUITools.SetActive(pauseMenu, true);
			}
		}
	}
}
