using UnityEngine;

[System.Serializable]
public class MenuMusic : MonoBehaviour
{
	// Use this for initialization
	public virtual void  Start (){
		// Marks the main menu as the last level, so game-over results do not refer to a previous
		// game.
		ScoreManager.lastLevel = Level.MainMenu;
	}

}
