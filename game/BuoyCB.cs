/*
 * Drives the level-config checkbox for the object named Buoy. Start finds the puck, the checkbox
 * sprites, the confirm button and that object. Each frame Update enables the box only while the
 * object exists and the puck's custom distance is above 24. It mirrors ConfirmConfig.buoy into the
 * check mark and clears the flag while the box is disabled.
 */
using UnityEngine;

[System.Serializable]
public class BuoyCB : MonoBehaviour {
	public PuckControl puck;
	public UISprite buttonSprite;
	public UISprite checkSprite;
	public ConfirmConfig confirmConfig;
	public bool activeBox = true;
	public bool usable;
	
	// Use this for initialization
	void  Start (){
		puck = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		Component[] sprites = GameObject.Find ("BuoyCheckbox").GetComponentsInChildren (typeof(UISprite));
		// Roles depend on child order: index 0 becomes the button and index 1 the check mark.
		buttonSprite = (UISprite) sprites [0];
		checkSprite = (UISprite) sprites [1];
		confirmConfig = (ConfirmConfig) GameObject.Find("ConfirmButton").GetComponent(typeof(ConfirmConfig));
		usable = GameObject.Find ("Buoy") != null;
	}
	
	// Update is called once per frame
	void  Update (){
		// Example: custom distance 24 disables the box and 25 enables it.
		if (usable) activeBox = puck.customDistance > 24; else activeBox = false;
		if (activeBox) {
			buttonSprite.spriteName = "checkbox_active@2x";
			if (confirmConfig.buoy) NGUITools.SetActive(checkSprite.gameObject,true);
			else NGUITools.SetActive(checkSprite.gameObject,false);
		}
		else { 
			NGUITools.SetActive(checkSprite.gameObject,false);
			buttonSprite.spriteName = "checkbox_inactive@2x";
			confirmConfig.buoy = false;
		}
	}
	
	void OnClick () {
		// Clicks on a disabled box are ignored, so the flag stays false there.
		if (activeBox)confirmConfig.buoy = !confirmConfig.buoy;
	}	
}
