/*
 * Button that toggles the puck control scheme between easy and pro, storing the choice in
 * PlayerPrefs under Control, passing it to PuckControl as scheme 0 or 1, and showing a matching
 * sprite.
 */
using UnityEngine;

[System.Serializable]
 
public class SchemeSwitcher : MonoBehaviour {

	public UISlicedSprite sprite;
	public PuckControl puckScript;
	public int clickCount;

	public void  Start (){
        clickCount = 0;
		sprite = (UISlicedSprite)gameObject.GetComponentInChildren(typeof(UISlicedSprite));

		
		NetworkInfo networkInfo = (NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
		
			puckScript = (PuckControl)GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		
			// The saved preference sets the starting index; any other value leaves it at 0.
			if(PlayerPrefs.GetString("Control") == "easy")
				clickCount = 0;
			else if(PlayerPrefs.GetString("Control") == "pro")
				clickCount = 1;
		SetSprite();
	}

	public void  OnClick (){
		clickCount++;

		// Clicks alternate the index between 0 and 1, so a second click returns to easy.
		if(clickCount > 1)
			clickCount = 0;
		
		puckScript.scheme = clickCount;
		switch(clickCount){
			case 0:
				PlayerPrefs.SetString("Control", "easy");
				  break;
			case 1:
				PlayerPrefs.SetString("Control", "pro");
				  break;
		}
		SetSprite();
	}
	
	/// <summary>
	/// The sprite follows the saved preference rather than clickCount.
	/// </summary>
	public void  SetSprite (){
		if(PlayerPrefs.GetString("Control") == "easy")
			sprite.spriteName = "button_difficulty_default_active@2x";
		else if(PlayerPrefs.GetString("Control") == "medium")
			sprite.spriteName = "button_difficulty_medium_active@2x";
		else if(PlayerPrefs.GetString("Control") == "pro")
			sprite.spriteName = "button_classic_active@2x";
	}
	
	public void  alertButtonClicked (string text){
		
	}
}
