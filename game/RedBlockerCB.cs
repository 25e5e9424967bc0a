/*
 * Runs the checkbox for the GoalieA option on ConfirmConfig. The box is active only when a GoalieA
 * object exists in the scene and the puck's customDistance is above 9. Update then shows the tick
 * from confirmConfig.goalieA, and OnClick flips that flag only while the box is active. While the
 * box is inactive, Update clears goalieA every frame, so the option cannot stay on after the
 * distance drops.
 */
using UnityEngine;

[System.Serializable]
public class RedBlockerCB : MonoBehaviour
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
		Component[] sprites = GameObject.Find("GoalieACheckbox").GetComponentsInChildren(typeof(UISprite));
		// Depends on child order: the first UISprite found is the button and the second is the
		// tick.
		buttonSprite = (UISprite)sprites[0];
		checkSprite = (UISprite)sprites[1];
		confirmConfig = (ConfirmConfig)GameObject.Find("ConfirmButton").GetComponent(typeof(ConfirmConfig));
		usable = GameObject.Find("GoalieA") != null;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if( usable )
		{
			if( puck.customDistance > 9 )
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
			if( confirmConfig.goalieA )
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
			confirmConfig.goalieA = false;
		}
		
	}
	
	public virtual void  OnClick (){
		if( activeBox )
		{
			confirmConfig.goalieA = !confirmConfig.goalieA;
			
		}
		
	}
	
}
