/*
 * Fetches leaderboard data for the saved user_id from a PHP endpoint and shows one level's table
 * in an NGUI panel. Start requests the scores when a user_id is saved and hides the panel. The
 * splitScores coroutine parses the reply into a rank array and seven per-level score arrays,
 * labels the tagged buttons and sets doneLoading. show then opens the panel and fills it from
 * those arrays for selectedLevel, so it depends on the reply having been parsed first.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardManager : MonoBehaviour {
	public string selectedLevel;
	public GameObject scoresPanel;
	public bool doneLoading;

	string[] userRanks;
	string[] callupScores;
	string[] grinderScores;
	string[] danglerScores;
	string[] beautyScores;
	string[] allstarScores;
	string[] mpTimeScores;
	string[] mpClassicScores;

	// Use this for initialization
	void Start () {
		doneLoading = false;
		// Only a user_id of -1 skips the request; a missing key reads as -1 too.
		if (PlayerPrefs.GetInt("user_id", -1) != -1) getScores();
		NGUITools.SetActive(scoresPanel, false);
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void show() {
		NGUITools.SetActive(scoresPanel, true);
		UIDraggablePanel panel = scoresPanel.GetComponentInChildren<UIDraggablePanel>();
		panel.ResetPosition();
		populateScores();
	}
	
	public void getScores() {
		string url = LoginManager.baseURL + "get-scores.php";
		
		WWWForm form = new WWWForm();
		form.AddField("user_id",PlayerPrefs.GetInt("user_id"));
		
		WWW download = new WWW(url, form);
		
		StartCoroutine(splitScores(download));
	}
	
	IEnumerator splitScores(WWW download) {
		yield return download;
		if (download.error == null) {
			Debug.Log(download.text);
			// The reply splits on '%' into eight tables, in order ranks, callup, grinder, dangler,
			// beauty, allstar, multiplayer time and multiplayer classic, and each table splits on
			// '|'.
			string[] tables = download.text.Split('%');
			
			userRanks = tables[0].Split('|');
			callupScores = tables[1].Split('|');
			grinderScores = tables[2].Split('|');
			danglerScores = tables[3].Split('|');
			beautyScores = tables[4].Split('|');
			allstarScores = tables[5].Split('|');
			mpTimeScores = tables[6].Split('|');
			mpClassicScores = tables[7].Split('|');
			
			GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");

			// Buttons are ordered by ascending local y, with the difference truncated to int, so
			// the lowest button comes first.
			System.Array.Sort(buttons, delegate(GameObject a, GameObject b) {
				return (int)(a.transform.localPosition.y - b.transform.localPosition.y);
			});

			Debug.Log(userRanks.Length + "LENGTH");
			foreach(GameObject g in buttons) {
				Debug.Log(g.name);
			}
			// The last element, the empty one after the trailing '|', is skipped, and ranks are
			// assigned in reverse: with nine elements, button 0 gets userRanks[7] and button 7
			// gets userRanks[0].
			for (int i = 0; i < userRanks.Length-1; i++) {
				buttons[i].GetComponentInChildren<UILabel>().text = userRanks[userRanks.Length-2 - i];
			}
			doneLoading = true;
		} else {
			Debug.Log(download.error);
		}
	}

	void populateScores() {
		UILabel namesLabel = null;
		UILabel scoresLabel = null;
		UILabel rankLabel = null;
		UISprite levelSprite = null;
		// The name, score and rank labels and the title sprite are picked out by GameObject name.
		UILabel[] labels = scoresPanel.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels) {
			if (label.gameObject.name == "NamesLabel") {
				namesLabel = label;
			} else if (label.gameObject.name == "ScoresLabel") {
				scoresLabel = label;
			} else if (label.gameObject.name == "RankLabel") {
				rankLabel = label;
			}
		}

		UISprite[] sprites = scoresPanel.GetComponentsInChildren<UISprite>();
		foreach(UISprite s in sprites) {
			if (s.gameObject.name == "TitleSprite") {
				levelSprite = s;
			}
		}
		string[] scores = null;
		Debug.Log(selectedLevel);
		rankLabel.text = "Your Rank: ";
		// Rank indexes run 0 to 4 for the single-player levels, then 5 for multiplayer classic and
		// 6 for multiplayer time, while the score tables keep time before classic.
		switch (selectedLevel) {
		case "callup":
			scores = callupScores;
			rankLabel.text += userRanks[0];
			levelSprite.spriteName = "title_callup";
			break;
		case "grinder":
			scores = grinderScores;
			rankLabel.text += userRanks[1];
			levelSprite.spriteName = "title_grinder";
			break;
		case "dangler":
			scores = danglerScores;
			rankLabel.text += userRanks[2];
			levelSprite.spriteName = "title_dangler";
			break;
		case "beauty":
			scores = beautyScores;
			rankLabel.text += userRanks[3];
			levelSprite.spriteName = "title_beauty";
			break;
		case "allstar":
			scores = allstarScores;
			rankLabel.text += userRanks[4];
			levelSprite.spriteName = "title_allstar";
			break;
		case "mpclassic":
			scores = mpClassicScores;
			rankLabel.text += userRanks[5];
			levelSprite.spriteName = "title_multiplayer_classic";
			break;
		case "mptime":
			scores = mpTimeScores;
			rankLabel.text += userRanks[6];
			levelSprite.spriteName = "title_multiplayer_timechallenge";
			break;
		default:
			break;
		}
		// Rank element 7 is appended after a slash for every level, so a rank of 12 with 340 there
		// reads "Your Rank: 12/340".
		rankLabel.text += "/" + userRanks[7];
		string names = "";
		string splitScores = "";
		// Each entry splits on ':' into a name and a score, and the names are numbered from 1. As
		// with the ranks, the empty element after the trailing '|' is left out.
		for (int j = 0; j < scores.Length-1; j++) {
			string[] splitScore = scores[j].Split(':');
			names += (j + 1) + ". " + splitScore[0] + "\n";
			splitScores += splitScore[1] + "\n";
		}
		namesLabel.text = names;
		scoresLabel.text = splitScores;
	}
	
	public void logout() {
		NGUITools.SetActive(scoresPanel, false);
	}
}
