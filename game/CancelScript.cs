using UnityEngine;

[System.Serializable]
public class CancelScript : MonoBehaviour {
	public PuckControl puck;
	public GameObject menu;
	
	// Use this for initialization
	void  Start (){
		puck = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		menu = GameObject.Find("LevelConfig");
	}
	
	// Update is called once per frame
	void  Update (){
	}
	
	/// <summary>
	/// Closes the menu and unpauses without applying any changes.
	/// </summary>
	void OnClick () {
		Pause.paused = false;
		NGUITools.SetActive(menu,false);
	}
}
