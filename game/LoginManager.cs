/*
 * Handles leaderboard sign-in, registration and password reset against a web server, and uploads
 * locally stored scores once a user id is known. Start and the button handlers switch among NGUI
 * panels. sendRegister and sendLogin check connectivity and field contents, then post a form and
 * pass the reply to getUserID. A stored "user_id" that is missing or -1 means logged out;
 * getUserID saves the returned id and username, then calls sendScores, whose updateServer
 * coroutine refreshes leaderboard and lobby objects found in the scene.
 */
using UnityEngine;
using System.Collections;
public class LoginManager : MonoBehaviour {
	
	public GameObject loginPanel;
	public GameObject registerPanel;
	public GameObject mainPanel;
	public GameObject logoutButton;
	
	//Set base url of the web server
	public static string baseURL = "https://game-server.example/leaderboard/";

	/// <summary>
	/// Set by each submit handler just before its request starts, and read by getUserID on success;
	/// a second submit before the reply arrives overwrites it.
	/// </summary>
	private string submittedUsername;
	// Use this for initialization
	void Start () {
		// All panels are hidden first, so only the screen picked below is shown, based on whether
		// a user id is stored.
		NGUITools.SetActive(loginPanel, false);
		NGUITools.SetActive(registerPanel, false);
		NGUITools.SetActive(mainPanel,false);
		NGUITools.SetActive(logoutButton, false);

		// GetInt returns the default -1 when the key is absent, so a fresh install and a
		// logged-out user both get the login panel; a stored id skips login and re-uploads scores.
		if(PlayerPrefs.GetInt("user_id", -1) == -1)
			NGUITools.SetActive(loginPanel, true);
		else{
			NGUITools.SetActive(mainPanel,true);
			NGUITools.SetActive(logoutButton, true);
			sendScores();			
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void switchToRegister(){
		NGUITools.SetActive(loginPanel, false);
		NGUITools.SetActive(registerPanel, true);
		NGUITools.SetActive(mainPanel,false);
	}
	
	public void sendRegister(){
		//Display message if the internet is not available
		bool isOnline = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		
		// Only LAN/Wi-Fi or carrier data counts as online; otherwise the player is sent back to
		// the MainMenu scene instead of staying on the form.
		if(!isOnline){
			EtceteraAndroid.showAlert("Connection Required","Connect to network to use the leaderboards.","Okay");
			Application.LoadLevel("MainMenu");
			return;
		}
		
		// Input labels are matched by the name of their parent object, so renaming those objects
		// in the scene breaks the lookup; if several labels share a parent name, the last one
		// found wins.
		UILabel[] labels = registerPanel.GetComponentsInChildren<UILabel>();
		//Grab text fields from ui
		UILabel USERNAME = null;
		UILabel EMAIL = null;
		UILabel PASSWORD = null;
		UILabel VERIFYPASSWORD = null;
		foreach (UILabel l in labels) {
			if(l.gameObject.transform.parent.name=="Username")
				USERNAME=l;
			else if(l.gameObject.transform.parent.name=="Email")
				EMAIL = l;
			else if(l.gameObject.transform.parent.name=="Password")
				PASSWORD = l;
			else if(l.gameObject.transform.parent.name=="ConfirmPassword")
				VERIFYPASSWORD = l;
		}		
		//Make sure fields have text in them
		if(USERNAME.text.Length==0 || EMAIL.text.Length==0
		|| PASSWORD.text.Length==0 || VERIFYPASSWORD.text.Length==0){
			Debug.Log("Please complete all fields");
			EtceteraAndroid.showAlert("Error","Please complete all fields.","Okay");
			return;
		}
		//Make sure password and verify match
		if(PASSWORD.text != VERIFYPASSWORD.text){
			Debug.Log("Passwords do not match");
			EtceteraAndroid.showAlert("Error","Passwords do not match","Okay");
			return;
		}
		//Make sure passsword is 6 characters
		if(PASSWORD.text.Length < 6){
			Debug.Log("Passwords must be at least 6 characters long.");
			EtceteraAndroid.showAlert("Error","Password must be at least 6 characters long.","Okay");
			return;
		}
		//All is good, send to web service
		string url = baseURL+"create-user.php";
		// The server receives username, password and email as form fields; its plain-text reply is
		// parsed by getUserID.
		WWWForm form = new WWWForm();
		form.AddField("username",USERNAME.text);
		form.AddField("password",PASSWORD.text);
		form.AddField("email",EMAIL.text);
		submittedUsername=USERNAME.text;
		StartCoroutine(getUserID(url,form));
		return;
	}
	
	public void sendLogin(){
		
		//Display message if the internet is not available
		bool isOnline = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		
		if(!isOnline){
			EtceteraAndroid.showAlert("Connection Required","Connect to network to use the leaderboards.","Okay");
			Application.LoadLevel("MainMenu");
			return;
		}
		
		// Login reads the same named fields as registration but only Username and Password, and
		// skips the match and length checks.
		UILabel[] labels = loginPanel.GetComponentsInChildren<UILabel>();
		UILabel USERNAME = null;
		UILabel PASSWORD = null;
		//Grab fields from UI
		foreach (UILabel l in labels) {
			if(l.gameObject.transform.parent.name=="Username")
				USERNAME=l;
			else if(l.gameObject.transform.parent.name=="Password")
				PASSWORD=l;
		}
		//Make sure fields are filled in
		if(USERNAME.text.Length==0 || PASSWORD.text.Length==0){
			Debug.Log("Please complete all fields");
			EtceteraAndroid.showAlert("Error","Please complete all fields.","Okay");
			return;	
		}
		//All is good, send to web service
		string url = baseURL+"login.php";
		WWWForm form = new WWWForm();
		form.AddField("username",USERNAME.text);
		form.AddField("password",PASSWORD.text);
		submittedUsername = USERNAME.text;
		StartCoroutine(getUserID(url,form));
	}

	/// <summary>
	/// Shared by login and registration; the reply must parse as an integer. Non-numeric text,
	/// including an empty reply, shows the connection alert. -1 returns to login. -2, -3 and -4
	/// return to the registration panel. Any other integer, for example 42, is taken as the user
	/// id.
	/// </summary>
	IEnumerator getUserID(string url,WWWForm form){
		WWW w = new WWW(url,form);
		yield return w;
		Debug.Log("RESPONSE:"+w.text);
		int uid;
		if(!int.TryParse(w.text, out uid)){
			EtceteraAndroid.showAlert("Connection Required","Connect to network to use the leaderboards.","Okay");
		}
		else if(uid==-1){
			Debug.Log("Username or password is incorrect.");
			EtceteraAndroid.showAlert("Error","Username or password is incorrect.","Okay");
			NGUITools.SetActive(loginPanel, true);
			NGUITools.SetActive(registerPanel, false);
			NGUITools.SetActive(mainPanel,false);
		}
		else if(uid==-2){
			Debug.Log("Username is taken.");
			EtceteraAndroid.showAlert("Error","Username is taken.","Okay");
			NGUITools.SetActive(loginPanel, false);
			NGUITools.SetActive(registerPanel, true);
			NGUITools.SetActive(mainPanel,false);
		}
		else if(uid==-3){
			Debug.Log("Email is in use. Please use reset password.");
			EtceteraAndroid.showAlert("Email in Use","Email is in use. Please use reset password.","Okay");
			NGUITools.SetActive(loginPanel, false);
			NGUITools.SetActive(registerPanel, true);
			NGUITools.SetActive(mainPanel,false);
		}
		else if(uid==-4){
			Debug.Log("Email is invalid.");
			EtceteraAndroid.showAlert("Email Invalid","Email is Invalid.","Okay");
			NGUITools.SetActive(loginPanel, false);
			NGUITools.SetActive(registerPanel, true);
			NGUITools.SetActive(mainPanel,false);
		}
		else{//Login successful, save userid to player prefs and send scores
			NGUITools.SetActive(loginPanel, false);
			NGUITools.SetActive(registerPanel, false);
			NGUITools.SetActive(mainPanel,true);
			// Storing the id makes the next Start skip the login panel; sendScores reads the id
			// back from PlayerPrefs, so it must be saved first.
			PlayerPrefs.SetString("username",submittedUsername);
			PlayerPrefs.SetInt("user_id",uid);
			NGUITools.SetActive(logoutButton, true);
			sendScores();
		}
	}
	
	public void logout(){
		
		NGUITools.SetActive(logoutButton, false);
		// Only the id is reset to the logged-out value -1; the saved username stays in
		// PlayerPrefs.
		PlayerPrefs.SetInt("user_id",-1);
		NGUITools.SetActive(loginPanel, true);
		NGUITools.SetActive(registerPanel, false);
		NGUITools.SetActive(mainPanel,false);
	}
	
	/// <summary>
	/// Posts the five level high scores and two multiplayer scores for the stored user id, with
	/// missing keys read as 0. Each multiplayer score is wins minus losses, so 7 wins and 10 losses
	/// posts -3.
	/// </summary>
	void sendScores(){
		string url = baseURL + "post-score.php";
		WWWForm form = new WWWForm();
		int mptcscore = PlayerPrefs.GetInt("multi_tc_wins") - PlayerPrefs.GetInt("multi_tc_losses");
		int mpclassicscore = PlayerPrefs.GetInt("multi_classic_wins") - PlayerPrefs.GetInt("multi_classic_losses");
		form.AddField("user_id",PlayerPrefs.GetInt("user_id"));
		form.AddField("callup",PlayerPrefs.GetInt("HighscoreLevel1"));
		form.AddField("grinder",PlayerPrefs.GetInt("HighscoreLevel2"));
		form.AddField("dangler",PlayerPrefs.GetInt("HighscoreLevel3"));
		form.AddField("beauty",PlayerPrefs.GetInt("HighscoreLevel4"));
		form.AddField("allstar",PlayerPrefs.GetInt("HighscoreLevel5"));
		form.AddField("mptime",mptcscore);
		form.AddField("mpclassic",mpclassicscore);
		StartCoroutine(updateServer(url,form));
	}
	
	/// <summary>
	/// Waits for the upload, then asks any LeaderboardManager and MultiplayerManager objects in the
	/// current scene to refresh; this runs whether or not the post succeeded, and the reply is only
	/// logged.
	/// </summary>
	IEnumerator updateServer(string url,WWWForm form){
		WWW w = new WWW(url,form);
		yield return w;
		GameObject go = GameObject.Find("LeaderboardManager");
		if(go!=null)
			go.GetComponent<LeaderboardManager>().getScores();
		
		go = GameObject.Find("MultiplayerManager");
		if(go != null)
			go.GetComponent<MultiplayerMGR>().loadLobby();
		
		Debug.Log("UPDATE SERVER RESPONSE:"+w.text);
	}
	
	public void resetPass(){
		//Display message if the internet is not available
		bool isOnline = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		
		if(!isOnline){
			EtceteraAndroid.showAlert("Connection Required","Connect to network to use the leaderboards.","Okay");
			Application.LoadLevel("MainMenu");
			return;
		}
		
		// Reset reads the login panel's Username field and posts it under the key UserName,
		// capitalized differently from the login form.
		UILabel[] labels = loginPanel.GetComponentsInChildren<UILabel>();
		UILabel USERNAME = null;
		//Grab fields from UI
		foreach (UILabel l in labels) {
			if(l.gameObject.transform.parent.name=="Username")
				USERNAME=l;
		}
		//Make sure fields are filled in
		if(USERNAME.text.Length==0){
			Debug.Log("Please complete all fields");
			EtceteraAndroid.showAlert("Error","Please enter a username.","Okay");
			return;	
		}
		//All is good, send to web service
		string url = baseURL+"forgotPassword.php";
		WWWForm form = new WWWForm();
		form.AddField("UserName",USERNAME.text);
		submittedUsername = USERNAME.text;
		StartCoroutine(getMessage(url,form));
	}
	
	/// <summary>
	/// Reply "0" means the email was sent, "-1" no such user, and "-2" the send failed; any other
	/// text shows the player nothing.
	/// </summary>
	IEnumerator getMessage(string url,WWWForm form){
		WWW w = new WWW(url,form);
		yield return w;
		if(w.text=="0"){
			Debug.Log("Please check your email to reset your password.");
			EtceteraAndroid.showAlert("Email Sent","Please check your email to reset your password.","Okay");
		}
		else if(w.text=="-1"){
			Debug.Log("No user exists with that username.");
			EtceteraAndroid.showAlert("Error","No user exists with that username.","Okay");
		}else if(w.text=="-2"){
			Debug.Log("Email failed to send.");
			EtceteraAndroid.showAlert("Error","Email failed to send.","Okay");
		}
	}
}
