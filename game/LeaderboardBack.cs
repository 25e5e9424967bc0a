/*
 * A back button: if the leaderboard scores panel is active, it hides that panel and shows the
 * login manager's main panel; otherwise it returns to the MainMenu scene.
 */
using UnityEngine;

[System.Serializable]
public class LeaderboardBack : MonoBehaviour
{
	public LeaderboardManager lbm;
	public LoginManager lgm;

	public virtual void  Start (){
		lbm = (LeaderboardManager)GameObject.Find("LeaderboardManager").GetComponent(typeof(LeaderboardManager));
		lgm = (LoginManager)GameObject.Find("LoginManager").GetComponent(typeof(LoginManager));
	}
	public virtual void  OnClick (){
		if( lbm.scoresPanel.active ) {
			NGUITools.SetActive(lbm.scoresPanel, false);
			NGUITools.SetActive(lgm.mainPanel, true);
		} else {
			Application.LoadLevel("MainMenu");
		}
	}
}
