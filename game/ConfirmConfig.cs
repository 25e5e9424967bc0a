using UnityEngine;

/// <summary>
/// Applies the custom-shot menu choices to the scene.
/// </summary>
[System.Serializable]
public class ConfirmConfig : MonoBehaviour {
	public PuckControl puck;
	public GameObject menu;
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
		// All obstacles start unchecked, whatever the field defaults say.
		goalieA = false;
		goalieB = false;
		snowmanA = false;
		snowmanB = false;
		snowhill = false;
		buoy = false;
		Debug.Log ("NO TIME:" + PlayerPrefs.GetInt("NoTime"));
		Debug.Log ("CONNECTED:" + (((NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))).connected ? "Connected" : "Not connected"));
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
		GameObject a = GameObject.Find ("GoalieA");
		GameObject b = GameObject.Find ("GoalieB");
		GameObject c = GameObject.Find ("SnowmanA");
		GameObject d = GameObject.Find ("SnowmanB");
		GameObject e = GameObject.Find ("SnowHill");
		GameObject g = GameObject.Find ("Buoy");
		// Chosen obstacles go to their resting height; unchosen ones are dropped to y = -50, out
		// of play. Missing objects are skipped.
		if (a != null) {
			var ao = a.transform.position;
			ao.y = goalieA ? 0.2110394f : -50;
			a.transform.position = ao;
		}
		if (b != null) {
			var ap = b.transform.position;
			ap.y = goalieB ? 0.2115335f : -50;
			b.transform.position = ap;
		}
		if (c != null) {
			var aq = c.transform.position;
			aq.y = snowmanA ? 0.2150865f : -50;
			c.transform.position = aq;
		}
		if (d != null) {
			var ar = d.transform.position;
			ar.y =  snowmanB ? 0.2102304f : -50;
			d.transform.position = ar;
		}
		if (e != null) {
			var az = e.transform.position;
			az.y = snowhill ? 0.2272499f : -50;
			e.transform.position = az;
		}
		if (g != null) {
			var bt = g.transform.position;
			bt.y = buoy ? 0.0008324527f : -50;
			g.transform.position = bt;
		}
		// Reset runs on the puck so it outlives this menu being hidden.
		puck.StartCoroutine(puck.reset());
		puck.touching = false;
		NGUITools.SetActive(menu,false);
	}
}
