/*
 * A button shown only when NoTime is 1 and no network session is connected. Clicking it sets the
 * static Pause.paused flag and activates the LevelConfig menu found at Start.
 */
using UnityEngine;

[System.Serializable]
public class ShowConfigScript : MonoBehaviour
{
	
	public GameObject menu;
	
	// Use this for initialization
	public virtual void  Start (){
		menu = GameObject.Find("LevelConfig");
		if( PlayerPrefs.GetInt("NoTime") == 1 && !((NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))).connected )
		{
			NGUITools.SetActive(gameObject, true);
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){	
	}
	
	public virtual void  OnClick (){
		Pause.paused = true;
		NGUITools.SetActive(menu, true);
	}
	
}
