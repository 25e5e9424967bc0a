/*
 * A click handler that sets the puck's custom wind direction to 1 and swaps the two wind button
 * sprites, so right shows as active and left as inactive.
 */
using UnityEngine;

[System.Serializable]
public class WindRightScript : MonoBehaviour
{
	public PuckControl puck;
	public UISprite leftSprite;
	public UISprite rightSprite;

	// Use this for initialization
	public virtual void  Start (){
		puck = (PuckControl)GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		leftSprite = (UISprite)GameObject.Find("LeftWindButton").GetComponentInChildren(typeof(UISprite));
		rightSprite = (UISprite)GameObject.Find("RightWindButton").GetComponentInChildren(typeof(UISprite));
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}

	public virtual void  OnClick (){
		// Does nothing when the direction is already 1, so repeated clicks leave the sprites
		// untouched.
		if( puck.customWindDir != 1 )
		{
			puck.customWindDir = 1;
			leftSprite.spriteName = "button_leftdirection_inactive@2x";
			rightSprite.spriteName = "button_rightdirection_active@2x";
		}
	}
	
}
