/*
 * Steps through tutorial popups, one per click while the game is not paused. The static showing
 * flag tells other code when the tutorial is on screen. Start hides the object, OnEnable sets the
 * flag, and the fourth click shrinks the sprite, waits, then hides it and clears the flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Tutorial : MonoBehaviour
{
	
	private int clicks;
	[System.NonSerialized]
	public static bool showing;
	private UISlicedSprite sprite;
	
	public virtual void Start()
	{
		sprite = (this.GetComponentInChildren(typeof(UISlicedSprite)) as UISlicedSprite);
		NGUITools.SetActive(this.gameObject, false);
		showing = false;
	}
	
	public virtual void OnEnable()
	{
		showing = true;
	}
	
	public virtual System.Collections.IEnumerator OnClick()
	{
		if (!Pause.paused)
		{
			clicks++;
			Debug.Log("CLICKS: " + clicks);
			// The first three clicks swap in the next popup image. The fourth click closes the
			// tutorial.
			if (clicks == 1)
			{
				sprite.spriteName = "Popup_highshootinfo_noarrow";
			}
			else if (clicks == 2)
			{
				sprite.spriteName = "Popup_dangleinfo_noarrow";
			}
			else if (clicks == 3)
			{
				sprite.spriteName = "Popup_camerainfo_noarrow";
			}
			else if (clicks == 4)
			{
				TweenScale.Begin(sprite.gameObject, 0.1f, new Vector3(0, 0, 1));
				// Deactivation waits for a full second, well after the 0.1 s shrink tween has
				// finished.
				yield return new WaitForSeconds(1);
				NGUITools.SetActive(this.gameObject, false);
				showing = false;
			}
		}
	}
	
}
