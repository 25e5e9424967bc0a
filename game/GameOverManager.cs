/*
 * Shows the game-over panel once the static show flag is set and no network session is connected,
 * filling in the score, shots and coin text from ScoreManager. Start looks up every label and
 * object by its scene name and resets the credit flags. Update then runs each frame. The played,
 * buzzed and credited flags keep each sound and the coin text to one time per instance. The
 * displayed flag stops further refreshes, but only after the unlock branch has run.
 */
using UnityEngine;

[System.Serializable]
public class GameOverManager : MonoBehaviour
{
	/// <summary>
	/// Static and NonSerialized, so one value is shared by every instance and is not stored with
	/// the component.
	/// </summary>
	[System.NonSerialized]
	public static bool show = false;
	private UILabel headerLabel;
	private UILabel endScoreLabel;
	private UILabel shotsLabel;
	private UILabel coinsLabel;
	private GameObject panel;
	private GameObject nextLevel;
	private GameObject nextArrow;
	NetworkInfo networkInfo;
	SoundManager soundMGR;
	private bool played = false;
	private bool buzzed = false;
	private bool credited = false;
	private bool displayed = false;
	
	// Use this for initialization
	public virtual void  Start (){
		networkInfo = (NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
		soundMGR = (SoundManager)GameObject.FindGameObjectWithTag("SoundMGR").GetComponent(typeof(SoundManager));
		panel = GameObject.Find("GameOver");
		headerLabel = (UILabel)GameObject.Find("Header").GetComponent(typeof(UILabel));
		endScoreLabel = (UILabel)GameObject.Find("EndScore").GetComponent(typeof(UILabel));
		shotsLabel = (UILabel)GameObject.Find("Shots").GetComponent(typeof(UILabel));
		coinsLabel = (UILabel)GameObject.Find("GongCoins").GetComponent(typeof(UILabel));
		nextLevel = GameObject.Find("NextLevel");
		nextArrow = GameObject.Find("NextArrow");
		credited = false;
		StoreManager.credited = false;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		if( show && !networkInfo.connected )
		{
			NGUITools.SetActive(panel, true);
			
			if( !displayed )
			{
				// Unlock is checked first, so credited is set only when it returns true. The coin
				// text follows lastLevel; for example, Level3 shows 25 coins, and any level
				// outside Level1 to Level5 leaves the label unchanged.
				if( ScoreManager.Unlock() && !credited )
				{
					credited = true;
					Level level = ScoreManager.lastLevel;
					if( level == Level.Level1 )
					{
						coinsLabel.text = "You've earned 5 Coins!";
					}
					else if( level == Level.Level2 )
					{
						coinsLabel.text = "You've earned 15 Coins!";
					}
					else if( level == Level.Level3 )
					{
						coinsLabel.text = "You've earned 25 Coins!";
					}
					else if( level == Level.Level4 )
					{
						coinsLabel.text = "You've earned 35 Coins!";
					}
					else if( level == Level.Level5 )
					{
						coinsLabel.text = "You've earned 50 Coins!";
					}

				}
				
				endScoreLabel.text = ScoreManager.score.ToString();
				shotsLabel.text = ScoreManager.shotsMade + "/" + ScoreManager.shots;
				// A Level5 result goes to the else branch even when Unlock returns true, so its
				// next-level button and arrow stay hidden.
				if( ScoreManager.Unlock() && ScoreManager.lastLevel != Level.Level5 )
				{
					headerLabel.text = "Next level unlocked!";
					if( !played && !StoreManager.transactionStarted )
					{
						soundMGR.Play("yay");
						played = true;
					}
					if( !buzzed && !StoreManager.transactionStarted )
					{
						soundMGR.Play("buzz");
						buzzed = true;
					}
					NGUITools.SetActive(nextLevel, true);
					NGUITools.SetActive(nextArrow, true);
					displayed = true;
				}
				else
				{
					headerLabel.text = "Time's up, duster!";
					// This branch never sets displayed, so the labels are rewritten every frame,
					// and the buzz can still play on a later frame once no store transaction is in
					// progress.
					if( !buzzed && !StoreManager.transactionStarted )
					{
						soundMGR.Play("buzz");
						buzzed = true;
					}
					NGUITools.SetActive(nextLevel, false);
					NGUITools.SetActive(nextArrow, false);
				}
			}
		}
		else
		{
			// Hides the panel whenever show is false or a network session is connected.
			NGUITools.SetActive(panel, false);
		}
	}
}
