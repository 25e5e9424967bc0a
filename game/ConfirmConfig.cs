/*
 * Holds the six flags that the checkbox scripts toggle and applies them when this button is
 * clicked. Start clears every flag, so all boxes begin unchecked. On the first Update it shows the
 * LevelConfig menu only in an offline game with the NoTime preference equal to 1, and hides it
 * otherwise. OnClick unpauses and switches the puck to custom generation. It then sets each named
 * object's height from its flag, restarts the puck and hides the menu.
 */
using UnityEngine;

[System.Serializable]
public class ConfirmConfig : MonoBehaviour {
	public PuckControl puck;
	public GameObject menu;
	/// <summary>
	/// These true initial values hold only until Start sets every flag to false.
	/// </summary>
	public bool goalieA = true;
	public bool goalieB = true;
	public bool snowmanA = true;
	public bool snowmanB = true;
	public bool snowhill = true;
	public bool buoy = true;
	public bool initPause = true;
	
	// Use this for initialization
	void  Start (){
		puck = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		menu = GameObject.Find("LevelConfig");
		goalieA = false;
		goalieB = false;
		snowmanA = false;
		snowmanB = false;
		snowhill = false;
		buoy = false;
		Debug.Log ("NO TIME:" + PlayerPrefs.GetInt("NoTime"));
		Debug.Log ("CONNECTED:" + (((NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))).connected ? "Connected" : "Not connected"));
		// Leaving initPause true defers the show-or-hide decision for the menu to the first
		// Update.
		initPause = true;
	}
	
	// Update is called once per frame
	void  Update (){
		// Runs once on the first frame; the menu shows only in an offline no-time game.
		if (initPause) {
			if (PlayerPrefs.GetInt("NoTime") == 1 && !((NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))).connected) {
				NGUITools.SetActive(menu,true);
				Debug.Log ("SEtTING MENU ACTIVE");
			} else {
				NGUITools.SetActive(menu,false);
				Debug.Log ("SETTING MENU INACTIVE");
			}
			initPause = false;
		}
	}
	
	void OnClick () {
		Pause.paused = false;
		puck.shouldGenerate = true;
		puck.custom = true;
		GameObject goalieAObject = GameObject.Find ("GoalieA");
		GameObject goalieBObject = GameObject.Find ("GoalieB");
		GameObject snowmanAObject = GameObject.Find ("SnowmanA");
		GameObject snowmanBObject = GameObject.Find ("SnowmanB");
		GameObject snowHillObject = GameObject.Find ("SnowHill");
		GameObject buoyObject = GameObject.Find ("Buoy");
		// GameObject.Find returns null for absent or inactive objects, so a level without one of
		// them skips it; a selected object gets its stored height, a deselected one y = -50, and x
		// and z are kept.
		if (goalieAObject != null) {
			var posn = goalieAObject.transform.position;
			posn.y = goalieA ? 0.2110394f : -50;
			goalieAObject.transform.position = posn;
		}
		if (goalieBObject != null) {
			var posn = goalieBObject.transform.position;
			posn.y = goalieB ? 0.2115335f : -50;
			goalieBObject.transform.position = posn;
		}
		if (snowmanAObject != null) {
			var posn = snowmanAObject.transform.position;
			posn.y = snowmanA ? 0.2150865f : -50;
			snowmanAObject.transform.position = posn;
		}
		if (snowmanBObject != null) {
			var posn = snowmanBObject.transform.position;
			posn.y =  snowmanB ? 0.2102304f : -50;
			snowmanBObject.transform.position = posn;
		}
		if (snowHillObject != null) {
			var posn = snowHillObject.transform.position;
			posn.y = snowhill ? 0.2272499f : -50;
			snowHillObject.transform.position = posn;
		}
		if (buoyObject != null) {
			var posn = buoyObject.transform.position;
			posn.y = buoy ? 0.0008324527f : -50;
			buoyObject.transform.position = posn;
		}
		// The reset coroutine runs on the puck's own component; touching is cleared right after it
		// starts.
		puck.StartCoroutine(puck.reset());
		puck.touching = false;
		NGUITools.SetActive(menu,false);
	}
}
