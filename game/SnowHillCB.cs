/*
 * Runs the checkbox for the snow hill option on ConfirmConfig. The box is active only when a
 * SnowHill object exists in the scene and the puck's customDistance is at least 10. Update then
 * shows the tick from confirmConfig.snowhill, and OnClick flips that flag only while the box is
 * active. While the box is inactive, Update clears snowhill every frame, so the option cannot stay
 * on after the distance drops.
 */
using UnityEngine;

[System.Serializable]
public class SnowHillCB : MonoBehaviour
{
	public PuckControl puck;
	public UISprite buttonSprite;
	public UISprite checkSprite;
	public ConfirmConfig confirmConfig;
	public bool activeBox = true;
	public bool usable = false;
		
	// Use this for initialization
	public virtual void  Start (){
		puck = (PuckControl)GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		Component[] sprites = GameObject.Find("SnowHillCheckbox").GetComponentsInChildren(typeof(UISprite));
		// Depends on child order: the first UISprite found is the button and the second is the
		// tick.
		buttonSprite = (UISprite)sprites[0];
		checkSprite = (UISprite)sprites[1];
		confirmConfig = (ConfirmConfig)GameObject.Find("ConfirmButton").GetComponent(typeof(ConfirmConfig));
		usable = GameObject.Find("SnowHill") != null;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if( usable )
		{
			// The test is inclusive, so a customDistance of exactly 10 activates the box.
			if( puck.customDistance >= 10 )
			{
				activeBox = true;
			}
			else
			{
				activeBox = false;
			}
		}
		else
		{
			activeBox = false;
		}
		
		
		
		if( activeBox )
		{
			buttonSprite.spriteName = "checkbox_active@2x";
			if( confirmConfig.snowhill )
			{
				NGUITools.SetActive(checkSprite.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(checkSprite.gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive(checkSprite.gameObject, false);
			buttonSprite.spriteName = "checkbox_inactive@2x";
			confirmConfig.snowhill = false;
		}
		
	}
	
	public virtual void  OnClick (){
		if( activeBox )
		{
			confirmConfig.snowhill = !confirmConfig.snowhill;
			
		}
		
	}
	
}
