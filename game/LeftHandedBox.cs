/*
 * Keeps a checkbox in step with the Lefthanded PlayerPrefs key. Start sets the box from the stored
 * value, and OnActivate writes later changes back and saves them.
 */
using UnityEngine;

[System.Serializable]
public class LeftHandedBox : MonoBehaviour
{
	public UICheckbox checkBox;
	
	private bool firstRun = true;
	// Use this for initialization
	public virtual void  Start (){
		// A missing key reads as 0, so the box starts unchecked.
		if( PlayerPrefs.GetInt("Lefthanded") == 1 )
		{
			checkBox.isChecked = true;
		}
		else
		{
			checkBox.isChecked = false;
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	public virtual void  OnActivate ( bool isActive  ){
		// The first OnActivate call writes nothing and only clears firstRun; each later call
		// stores 1 or 0.
		if( !firstRun )
		{
			Debug.Log("Activating");
			if( isActive )
			{
				PlayerPrefs.SetInt("Lefthanded", 1);
				PlayerPrefs.Save();
			}
			else
			{
				PlayerPrefs.SetInt("Lefthanded", 0);
				PlayerPrefs.Save();
			}
		}
		else
		{
			firstRun = false;	
		}
	}
	
}
