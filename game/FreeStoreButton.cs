/*
 * A store button that saves its index as the chosen value for its category in PlayerPrefs and then
 * rebuilds the tagged Player model. The static StoreManager.lockButtons flag, set on click and
 * cleared at the end of UpdatePlayer, blocks further clicks until the rebuild and the loading
 * display finish.
 */
using UnityEngine;
using System.Collections;

public class FreeStoreButton : MonoBehaviour {
	public string category;
	public int index;
	private string item;
	private UISprite sprite;
	private string activeName;
	private string inactiveName;
	private StoreManager storeManager;
		
	// Use this for initialization
	void Start () {
		item = category + "-" + index;
		sprite = gameObject.GetComponentInChildren<UISprite>();
		activeName = sprite.spriteName.Replace("inactive", "active");
		inactiveName = sprite.spriteName;
		storeManager = GameObject.Find("StoreManager").GetComponent<StoreManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// An unset category reads as 0, so the button with index 0 shows active until another one
		// is chosen.
		if (PlayerPrefs.GetInt(category) == index) {
			sprite.spriteName = activeName;
		} else {
			sprite.spriteName = inactiveName;
		}
	}
	
	void OnClick() {
		if (!StoreManager.lockButtons) {
			StoreManager.lockButtons = true;
			storeManager.playLoading();
			PlayerPrefs.SetInt(category, index);
			if (category == "player_hair") {
				PlayerPrefs.SetInt("player_scalphair", index);
			}
			NewPlayerControl player = GameObject.FindGameObjectWithTag("Player").GetComponent<NewPlayerControl>();
			StartCoroutine(UpdatePlayer());
		}
	}

	IEnumerator UpdatePlayer() {
		yield return new WaitForSeconds(1f);
		NewPlayerControl player = GameObject.FindGameObjectWithTag("Player").GetComponent<NewPlayerControl>();
		// After the one-second wait the player drops 100 units for the rebuild and is raised by
		// the same 100 afterwards.
		player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - 100f, player.transform.position.z);

		yield return StartCoroutine(player.UpdateModelWithPlayerPrefs());
		player.ClosetIdle();
		player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 100f, player.transform.position.z);
		storeManager.stopLoading();
		StoreManager.lockButtons = false;
	}
}
