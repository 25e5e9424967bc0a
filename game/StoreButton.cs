/*
 * Drives one store item button. Each frame it shows the item as locked with its price, or as
 * active or inactive depending on what PlayerPrefs currently selects. Clicking a locked item asks
 * for confirmation through an Android alert, whose answer arrives in alertButtonClickedEvent.
 * Clicking an unlocked item equips it. Both paths write the choice to PlayerPrefs and start
 * UpdatePlayer, which rebuilds the tagged player and then clears the loading wheel and the shared
 * StoreManager.lockButtons flag.
 */
using UnityEngine;
using System.Collections;

public class StoreButton : MonoBehaviour {

	public string category;
	public int index;
	public int cost;
	
	private bool locked;
	private string item;
	
	private string activeName;
	private string inactiveName;
	private string lockedName;
	private UISprite sprite;
	
	private bool ran;
	private bool clicked;
	private UILabel label;
	
	private StoreManager storeManager;
	
	// Use this for initialization
	void Start () {
		// Removed again in OnDestroy; every StoreButton gets every alert result, so the clicked
		// flag picks which one acts.
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
		
		// Key compared with StoreManager.unlocked entries; for example, category player_hat with
		// index 2 gives player_hat-2.
		item = category + "-" + index;
		sprite = gameObject.GetComponentInChildren<UISprite>();
		// The other state names come from replacing inactive in the starting sprite name, so that
		// name must contain inactive for the states to differ.
		activeName = sprite.spriteName.Replace("inactive","active");
		lockedName = sprite.spriteName.Replace("inactive","locked");
		
		inactiveName = sprite.spriteName;
		
		ran = false;
		clicked = false;
		
		label = gameObject.GetComponentInChildren<UILabel>();
		label.depth = 10;
		label.text = "";
		
		storeManager = GameObject.Find ("StoreManager").GetComponent<StoreManager>();
	}
	
	void OnDestroy () {
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}
	
	// Update is called once per frame
	void Update () {
		// Lock state is read only once; after that it changes only when a purchase here sets
		// locked to false.
		if(!ran){
			locked = StoreManager.isLocked(item);
			ran = true;
		}
		
		if(locked){
			sprite.spriteName = lockedName;
			label.text = cost + " C";
		}
		else if(category == "player_tshirt_style"){
			if(PlayerPrefs.GetInt("player_shirt_type")==0 && PlayerPrefs.GetInt("player_shirt_style")==index){
				sprite.spriteName=activeName;
			}
			else{
				sprite.spriteName=inactiveName;
			}
		}
		else if(category == "player_hoodie_style"){
			if(PlayerPrefs.GetInt("player_shirt_type")==1 && PlayerPrefs.GetInt("player_shirt_style")==index){
				sprite.spriteName=activeName;
			}
			else{
				sprite.spriteName=inactiveName;
			}
		}
		else{
			if(PlayerPrefs.GetInt (category)==index){
				sprite.spriteName=activeName;
			}
			else{
				sprite.spriteName=inactiveName;
			}
		}
		
		if(!locked){
			label.text = "";
		}
	}
	
	void OnClick(){
		if(!StoreManager.lockButtons){
			StoreManager.lockButtons = true; //Lock the store until this buttone completes it's actions
			
			if(locked){
				if(cost > StoreManager.credit){
					Debug.Log ("Not enough funds");
					EtceteraAndroid.showAlert("Not Enough Funds","You don't have enough money to purchase this item.","Okay");
					StoreManager.lockButtons = false;
				}
				else{
					Debug.Log ("unlocking" + item);
					clicked = true;
					// Buttons are unlocked straight away, so clicked marks this button as the one
					// awaiting the alert answer.
					EtceteraAndroid.showAlert("Purchase","Are you sure you'd like to buy this item?","Buy","Cancel");
					StoreManager.lockButtons = false;
				}
			}else{
				storeManager.playLoading();
			
				// Stays -1 for the shirt categories, so for them the player is rebuilt unless
				// index is -1; other categories skip the rebuild when the item was already
				// selected.
				int temp = -1;
				if(category == "player_tshirt_style"){
					PlayerPrefs.SetInt("player_shirt_type",0); //will always be shirt type when choosing tshirt
					PlayerPrefs.SetInt("player_shirt_style",index);
				}else if(category == "player_hoodie_style"){
					Debug.Log("Setting hoodie");
					PlayerPrefs.SetInt("player_shirt_type",1); //will always be hoodie type when choosing hoodie
					PlayerPrefs.SetInt("player_shirt_style",index);
				}else{
					temp = PlayerPrefs.GetInt(category);
					PlayerPrefs.SetInt(category,index);
				}
			
				if(temp != index){
					NewPlayerControl player = GameObject.FindGameObjectWithTag("Player").GetComponent<NewPlayerControl>();
					StartCoroutine(UpdatePlayer());
				}else{
					storeManager.stopLoading();
					StoreManager.lockButtons = false;
				}
			}
		}
	}
	
	//WE NEED TO WAIT FOR POSITION TO CHANGE POSITIONS OTHERWISE THE OLD PLAYER IS MOVED AND WE END UP WITH TWO PLAYERS IN FRONT!
	IEnumerator UpdatePlayer(){
		yield return new WaitForSeconds(1);
		NewPlayerControl player = GameObject.FindGameObjectWithTag("Player").GetComponent<NewPlayerControl>();
		//When updating the player we're well above the screen, so move it down temporarily.
		player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y - 100, player.transform.position.z);
		// Waits for the model rebuild to end before idling, undoing the 100 unit offset and
		// releasing the store.
		yield return StartCoroutine(player.UpdateModelWithPlayerPrefs());
		player.ClosetIdle();
		player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y + 100, player.transform.position.z);
		storeManager.stopLoading();
		StoreManager.lockButtons = false;
	}
	
	void alertButtonClickedEvent( string text )
    {
		// Alerts not opened by this button are ignored; clicked is cleared after every answer,
		// Cancel included.
		if(clicked){
	        Debug.Log( "alert button clicked: " + text );
			if(text == "Buy"){
				storeManager.playLoading();
				locked = false;
				// Deducts cost from credit and appends the item to the saved unlocked list.
				StoreManager.unlock(item,cost);
				if(category == "player_tshirt_style"){
					PlayerPrefs.SetInt("player_shirt_type",0); //will always be shirt type when choosing tshirt
					PlayerPrefs.SetInt("player_shirt_style",index);
				}else if(category == "player_hoodie_style"){
					Debug.Log("Setting hoodie");
					PlayerPrefs.SetInt("player_shirt_type",1); //will always be hoodie type when choosing hoodie
					PlayerPrefs.SetInt("player_shirt_style",index);
				}else{
					PlayerPrefs.SetInt(category,index);
				}
				NewPlayerControl player = GameObject.FindGameObjectWithTag("Player").GetComponent<NewPlayerControl>();
				StartCoroutine(UpdatePlayer());
			}
		}
		clicked = false;
    }
}
