/*
 * On click, toggles the puck's customCan flag and sets the NetButton sprite to match: the can
 * sprite when true, the net sprite when false.
 */
using UnityEngine;

[System.Serializable]
public class netFlipScript : MonoBehaviour
{
	public PuckControl puck;
	public UISprite buttonSprite;
	public bool usable = false;

	// Use this for initialization
	public virtual void  Start (){
		puck = (PuckControl)GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		buttonSprite = (UISprite)GameObject.Find("NetButton").GetComponentInChildren(typeof(UISprite));
		usable = GameObject.Find("Can") != null;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}

	public virtual void  OnClick (){
		// Clicks do nothing unless an object named Can was found at Start.
		if( usable )
		{
			if( puck.customCan == true )
			{
				puck.customCan = false;
				buttonSprite.spriteName = "button_goaltype_net@2x";
			}
			else
			{
				puck.customCan = true;
				buttonSprite.spriteName = "button_goaltype_can@2x";
			}
		}
	}
	
}
