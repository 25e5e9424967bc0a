/*
 * Shows the stored username on the button's child label, refreshed every frame. On click, it calls
 * logout on both the login manager and the leaderboard manager.
 */
using UnityEngine;

[System.Serializable]
public class LogoutButton : MonoBehaviour
{
	private UILabel label;
	// Use this for initialization
	public virtual void  Start (){
		label = (UILabel)gameObject.GetComponentInChildren(typeof(UILabel));	
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		label.text = PlayerPrefs.GetString("username");
		
	}

	public virtual void  OnClick (){
		((LoginManager)GameObject.Find("LoginManager").GetComponent(typeof(LoginManager))).logout();
		((LeaderboardManager)GameObject.Find("LeaderboardManager").GetComponent(typeof(LeaderboardManager))).logout();
	}
	
}
