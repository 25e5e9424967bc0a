/*
 * Drives the level-select screen. Start fills the five high-score labels from PlayerPrefs and
 * picks the header sprite. Update hides a level's lock objects once the stored high score of the
 * level before it reaches a threshold: 2000, 4000, 5000 and 7000 unlock levels 2 to 5. With
 * locking set, a level whose threshold is not met also has its button collider turned off.
 */
using UnityEngine;

[System.Serializable]
public class LevelSelectManager : MonoBehaviour
{
	/// <summary>
	/// When false, Update never turns off any button collider.
	/// </summary>
	public bool locking = false;
	public GameObject button2;
	public GameObject button3;
	public GameObject button4;
	public GameObject button5;
	public UILabel highscore1;
	public UILabel highscore2;
	public UILabel highscore3;
	public UILabel highscore4;
	public UILabel highscore5;
	public GameObject lock2;
	public GameObject lock3;
	public GameObject lock4;
	public GameObject lock5;
	public GameObject lockScore2;
	public GameObject lockScore3;
	public GameObject lockScore4;
	public GameObject lockScore5;
	public UISprite header;

	// Use this for initialization
	public virtual void  Start (){
		highscore1.text = PlayerPrefs.GetInt("HighscoreLevel1").ToString();
		highscore2.text = PlayerPrefs.GetInt("HighscoreLevel2").ToString();
		highscore3.text = PlayerPrefs.GetInt("HighscoreLevel3").ToString();
		highscore4.text = PlayerPrefs.GetInt("HighscoreLevel4").ToString();
		highscore5.text = PlayerPrefs.GetInt("HighscoreLevel5").ToString();
		
		// A connected session picks the multiplayer header. Offline, the challenge header is used
		// only when NoTime is 0 or missing; otherwise the sprite set in the scene stays.
		if( ((NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))).connected ) {
			header.spriteName = "Multiplayer_main_header";
		} else {
			if( PlayerPrefs.GetInt("NoTime") == 0 ) {
				header.spriteName = "Level_Select_challenge_header";
			}
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Runs every frame, so a score saved during the scene unlocks the next level without a
		// reload. For example, a level 1 high score of 2000 hides lock2 and lockScore2.
		if( PlayerPrefs.GetInt("HighscoreLevel1") >= 2000 )
		{
			NGUITools.SetActive(lock2, false);
			NGUITools.SetActive(lockScore2, false);
		} else if( locking ) {
			button2.collider.enabled = false;
		}
		
		if( PlayerPrefs.GetInt("HighscoreLevel2") >= 4000 )
		{
			NGUITools.SetActive(lock3, false);
			NGUITools.SetActive(lockScore3, false);
		} else if( locking ) {
			button3.collider.enabled = false;
		}
		
		if( PlayerPrefs.GetInt("HighscoreLevel3") >= 5000 )
		{
			NGUITools.SetActive(lock4, false);
			NGUITools.SetActive(lockScore4, false);
		} else if( locking ) {
			button4.collider.enabled = false;
		}
		
		if( PlayerPrefs.GetInt("HighscoreLevel4") >= 7000 )
		{
			NGUITools.SetActive(lock5, false);
			NGUITools.SetActive(lockScore5, false);
		} else if( locking ) {
			button5.collider.enabled = false;
		}
	}
}
