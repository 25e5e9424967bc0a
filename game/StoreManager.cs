using UnityEngine;
using System.Collections;

/// <summary>
/// Static wallet and unlock list, mirrored in PlayerPrefs so buttons and level code can use them
/// without an instance.
/// </summary>
public class StoreManager : MonoBehaviour {

	[HideInInspector]
	public static int credit;

	public static string[] unlocked; //will be loaded in on start from PlayerPrefs
	
	public static bool lockButtons;
	
	public static bool transactionStarted;
	
	private NewPlayerControl player;
	private UILabel creditLabel;
	public static bool credited;
    public GameObject loadingWheelPrefab;
    private GameObject loadingWheel;
	
	// Use this for initialization
	void Start () {
		credited = false;
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<NewPlayerControl>();
		creditLabel = GameObject.Find("CreditLabel").GetComponent<UILabel>();
		
		//Setup Preferences with default values
		if(!PlayerPrefs.HasKey("credit")){//We don't have any credit, so we must have never played the game before, set default values
			credit = 0;
			PlayerPrefs.SetInt("credit",credit);
		}else{//our user has played the game before, so let's load our credit.
			credit = PlayerPrefs.GetInt("credit");
		}
		
		if(!PlayerPrefs.HasKey("unlocked_clothing")){
			// Items unlocked from the start. Entries are separated by '|' and use StoreButton's
			// category-index format.
			PlayerPrefs.SetString("unlocked_clothing","player_tshirt_style-0|player_pants_style-0|player_hat-2|player_stick-2");
		}
		unlocked = PlayerPrefs.GetString("unlocked_clothing").Split('|');
		
		lockButtons = false;
		
		StartCoroutine(InitStore());
	}
	
	// Update is called once per frame
	void Update () {
		creditLabel.text = credit + " Coins";
	}
	
	IEnumerator InitStore(){
		yield return StartCoroutine(player.UpdateModelWithPlayerPrefs());
		player.ClosetIdle();
		Debug.Log("Unlocked:" + unlocked.Length);
	}
	
	public static bool unlock(string item, int cost){
		//We need credit > cost first
		if(cost > credit){ return false; }

		FlurryAndroid.logEvent( "bought_" + item, false );
		credit = credit - cost;
		PlayerPrefs.SetInt("credit",credit);
		
		string temp = PlayerPrefs.GetString("unlocked_clothing");
		temp += "|" + item;
		PlayerPrefs.SetString("unlocked_clothing",temp);
		
		// Re-split from the stored string so that unlocked and PlayerPrefs always hold the same
		// list.
		unlocked = temp.Split('|');
		
		return true;
	}
	
	public static bool isLocked(string item){
		for(int i=0;i<unlocked.Length;i++){
			if(unlocked[i] == item){
				return false;
			}
		}
		return true;
	}
	
	//Adds coins to the wallet.
	public static void addCredit(int funds){
		// Reloads from PlayerPrefs first, so this works even in scenes where Start never loaded
		// credit.
		credit = PlayerPrefs.GetInt("credit");
		credit = credit + funds;
		PlayerPrefs.SetInt("credit",credit);
	}
	
	/// <summary>
	/// Score needed per level. A level outside 1–5 never passes.
	/// </summary>
	private static bool Passed(int lastLevel, int score){
		bool passed = false;
		//Check last level and apply bonus
			switch(lastLevel){
				case 1:
					passed = (score >= 2000);
					break;
				case 2:
					passed = (score >= 4000);
					break;
				case 3:
					passed = (score >= 5000);
					break;
				case 4:
					passed = (score >= 7000);
					break;
				case 5:
					passed = (score >= 8000);
					break;
			
			}
		return passed;
	}
	
	public static int getCoins(int lastLevel, int score){
		
		credit = PlayerPrefs.GetInt("credit"); //no StoreManager loads it in a level
		if(Passed(lastLevel,score))
		{
			// credited allows only one award per StoreManager lifetime (it is reset in Start). A
			// nonzero NoTime gives no coins. For example, passing level 3 with 5000 adds 25.
			if(!credited && PlayerPrefs.GetInt ("NoTime") == 0){
				credited = true;
				switch(lastLevel){
					case 1:
						addCredit(5);
						break;
					case 2:
						addCredit(15);
						break;
					case 3:
						addCredit(25);
						break;
					case 4:
						addCredit(35);
						break;
					case 5:
						addCredit(50);
						break;
				}
			}
		}
		// Returns the current credit whether or not anything was added.
		return credit;
	}

    public void playLoading()
    {
        // Only one wheel is tracked, so each playLoading must be paired with stopLoading before
        // the next call.
        loadingWheel = (GameObject)Instantiate(loadingWheelPrefab);
    }
	
	public void stopLoading()
	{
        Destroy(loadingWheel);
	}
	
}
