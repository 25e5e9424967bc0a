/*
 * On click, unpauses, turns custom mode off and restores distance 10, placement 0, wind direction
 * -1, wind speed 0 and can off, then restarts the puck and hides the LevelConfig menu.
 */
using UnityEngine;

[System.Serializable]
public class DefaultScript : MonoBehaviour {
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
	
	void OnClick () {
		Pause.paused = false;
		puck.custom = false;
		puck.customDistance = 10;
		puck.customPlacement = 0;
		puck.customWindDir = -1;
		puck.customWindSpeed = 0;
		puck.customCan = false;
		puck.StartCoroutine(puck.reset());
		NGUITools.SetActive(menu,false);
	}
}
