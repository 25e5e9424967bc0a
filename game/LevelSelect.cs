using UnityEngine;

/// <summary>
/// Level button; every path loads the Redirect scene, which reads Redirect.level.
/// </summary>
[System.Serializable]
public class LevelSelect : MonoBehaviour
{
	public Level nextLevel;

	// Use this for initialization
	public virtual void  Start (){
	
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}

	public virtual void  OnClick (){
		NetworkInfo networkInfo = (NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
		networkInfo.level = (int)(nextLevel);
		// In an active multiplayer session the level number is replaced by the Multiplayer lobby
		// for the main menu and the Loading Screen for anything else.
		if( networkInfo.connected && networkInfo.mode != -1 ) {
			if (nextLevel == Level.MainMenu) {
				Redirect.level =  (int) Level.Multiplayer;
				Application.LoadLevel("Redirect");
			} else {
				Redirect.level =  (int) Level.LoadingScreen;
				Application.LoadLevel("Redirect");
			}
		} else { 
			Redirect.level = (int)(nextLevel);
			// Single player records the chosen level so game over can look up its rewards.
			ScoreManager.lastLevel = nextLevel;
			Application.LoadLevel("Redirect");
		}
	}
}
