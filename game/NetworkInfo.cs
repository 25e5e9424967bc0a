/*
 * Holds the state of a two-player online match on one object that persists across scene loads, and
 * carries that state over PhotonNetwork RPCs. Each Send method packs a value into a string and
 * calls the Get method of the same name on the peer, which parses it back and zeroes timeout.
 * Update adds frame time to timeout while inGame, so the peer must send something at least every
 * 45 seconds. The Disconnect methods share the showMessage and quitMessage flags, and Update reads
 * them to show a single alert after the scene changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;
using Boo.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class NetworkInfo : MonoBehaviour
{
	public bool connected = false;
	public bool host = false;
	public bool recievedInfo = false;
	/// <summary>
	/// Set by playerConnected to a one-element array holding the newest peer's id.
	/// </summary>
	public string[] opponentID;
	public bool ready = false;
	public bool otherReady = false;
	/// <summary>
	/// Starts at -2, Reset sets it to -3, and GetMode overwrites it; only mode 1 makes SendScore
	/// and GetScore pass the turn back and forth.
	/// </summary>
	public int mode = -2;
	public int level = 0;
	public int opponentShots = 0;
	public int opponentsScore = 0;
	public bool finished = false;
	public bool myTurn = false;
	public Vector3 force = Vector3.zero;
	/// <summary>
	/// Drawn in Start from 0 to 999999 and compared with the peer's draw in GetHost to decide who
	/// hosts.
	/// </summary>
	int rnd = -1;
	public bool nextLevelPressed = false;
	public int shotCount = 0;
	/// <summary>
	/// A shared start deadline: SendReady sets it 10 seconds ahead in UTC, and GetReady replaces it
	/// with the peer's value.
	/// </summary>
	public DateTime time;
	public UnityScript.Lang.Array winds;
	public UnityScript.Lang.Array goalPosns;
	public UnityScript.Lang.Array obstaclePosns;
	public bool quitMessage = false;
	public bool showMessage = false;
	public bool initiated = false;
	public bool inGame = false;
	/// <summary>
	/// Seconds since the last incoming message; Update adds to it and every Get handler sets it
	/// back to zero.
	/// </summary>
	public float timeout = 0;
	public bool timedout = false;
	public string oppCode;
	public bool oppVoice;
	public bool voiceState;
	public bool shouldCelly = false;
	
	public virtual void Start ()
	{
		// The object survives scene loads, so if another object tagged NetInfo already exists (a
		// count of more than one includes this object), this copy destroys itself.
		DontDestroyOnLoad(gameObject);
		
		if (GameObject.FindGameObjectsWithTag("NetInfo").Length>1)
			Destroy(gameObject);
		
		rnd = UnityEngine.Random.Range(0, 1000000);
		goalPosns = new UnityScript.Lang.Array();
		winds = new UnityScript.Lang.Array();
		obstaclePosns = new UnityScript.Lang.Array();
		timeout = 0;
		timedout = false;
		inGame = false;
    }
	
	public virtual void Update()
	{
		// showMessage is cleared before the alert, so each raised message is shown once; no alert
		// is shown while initiated or timedout is set.
		if(showMessage&&!initiated&&!timedout)
		{
			showMessage = false;
			if(!quitMessage)
				EtceteraAndroid.showAlert("Alert","Network error.","Okay");
			else
				EtceteraAndroid.showAlert("Alert","Opponent has quit the game.","Okay");
			quitMessage = false;
		}
		
		if(inGame)
		{
			timeout = timeout + Time.deltaTime;
			
			// After 45 seconds with no message from the peer, the match is dropped and the player
			// is sent to the main menu.
			if(timeout >=45)
			{
				timedout = true;
				EtceteraAndroid.showAlert("Alert","Connection timed out.","Okay");
				DisconnectTime();
				inGame =false;
			}
		}
	}
	
	/// <summary>
	/// Clears per-match data but leaves connected, host, rnd, myTurn and force alone, which is why
	/// callers clear connected and host themselves.
	/// </summary>
	public virtual void Reset()
	{
		Debug.Log("NETWORK INFO RESETTING");
		inGame = false;
		level = -1;
		mode = -3;
		ready = false;
		otherReady = false;
		recievedInfo = false;
		opponentShots = 0;
		opponentsScore = 0;
		finished = false;
		shotCount = 0;
		initiated = false;
		oppCode = "";
		goalPosns = new UnityScript.Lang.Array();
		winds = new UnityScript.Lang.Array();
		obstaclePosns = new UnityScript.Lang.Array();
	} 
	
	/// <summary>
	/// Unlike Disconnect and DisconnectError, this runs whether or not connected is set.
	/// </summary>
	public virtual void DisconnectTime()
	{
		connected = false;
		PhotonNetwork.Disconnect();
		Reset();
		host = false;
		Redirect.level = (int) Level.MainMenu;
		Application.LoadLevel("Redirect");
	}  
	
	public virtual void Disconnect()
	{
	
		// Set before the connected check so that a later playerDisconnected callback does not also
		// run DisconnectError.
		quitMessage=true;
		
		if(connected)
		{
			connected=false;
			PhotonNetwork.Disconnect();
			// The message is only raised if none is pending and initiated is false; Update shows
			// it after Redirect loads, because this object persists.
			if(!showMessage&&!initiated)
			{
				showMessage = true;	
				quitMessage = true ;
			}
			Reset();
			host = false;
			Redirect.level = (int) Level.MainMenu;
			Application.LoadLevel("Redirect");
		}
	}  
	
	public virtual void DisconnectError()
	{
	
		// Does nothing unless still connected, so a second call after Disconnect does nothing.
		if(connected)
		{
			connected=false;
			PhotonNetwork.Disconnect();
			
			// quitMessage is left as it is, so Update shows the network-error text unless a quit
			// was already flagged.
			if(!showMessage&&!initiated)
				showMessage = true;	
			
			Reset();
			host = false;
			Application.LoadLevel("MainMenu");
			
		}
	}  
	
	public virtual void OnApplicationQuit()
	{
		FlurryAndroid.onEndSession();
		quitMessage=true;
		Disconnect();
		Debug.Log("QUIT");
	}
	
	public virtual void OnApplicationPause()
	{
		Debug.Log("PAUSE");
		
		
		if(connected)
			Disconnect();
		
		// On a device, a pause goes through the in-game PauseButton handler, as if the player had
		// pressed it, when that button exists and the game isn't already paused.
		if(!Application.isEditor)
		{
			GameObject pauseButton = GameObject.Find("PauseButton");
			
			if(pauseButton!=null&&!Pause.paused)
			{
	
					Pause pause = (Pause) pauseButton.GetComponent(typeof(Pause));
					pause.OnClick();
				
			}
			else
				Debug.Log("OH NO");
		}
	}
	
	public virtual void playerDisconnected(string playerId)
	{
		// A peer leaving counts as an error only if the local side hasn't quit.
		if(!quitMessage)
			DisconnectError();
	}
	public virtual void playerConnected(string playerId)
	{
		opponentID = new string[] { playerId };
		Debug.Log("PLAYER CONNECTED:" + opponentID[0]);
	}
	
	
	
	/// <summary>
	/// The higher number hosts and takes the first turn. For example, a local 500 against a
	/// received "300" gives host true, while the peer, comparing 300 with 500, gets false. On a tie
	/// both sides set host to false, so a new number is drawn and sent again.
	/// </summary>
	public virtual void GetHost(string data)
	{
		// A stored Voice value of 0 means voice is on.
		voiceState=PlayerPrefs.GetInt("Voice") == 0;
		
		inGame = true;
		timeout = 0;
		host = rnd>UnityBuiltins.parseInt(data);
		myTurn = host;
		
	
		if(rnd == UnityBuiltins.parseInt(data))
		{
			rnd = UnityEngine.Random.Range(0, 1000000);
			SendHost();
		}
		
		Debug.Log("GOT");
		
	}
	
	public virtual void SendHost()
	{
		voiceState=PlayerPrefs.GetInt("Voice") == 0;
		
		inGame = true;
		timeout = 0;
		nextLevelPressed = true;
		PhotonNetwork.RPC("GetHost", rnd);
		Debug.Log("SENT");
	}
	
	public virtual void GetNextLVL(string data)
	{
		timeout = 0;
		nextLevelPressed = true;
		
	}
	
	public virtual void SendNextLVL()
	{
		PhotonNetwork.RPC("GetNextLVL", "");
	}
	public virtual void GetOver(string data)
	{
		Debug.Log("GetOver");
		timeout = 0;
		NetworkGameOverManager.show = true;
		
	}
	
	public virtual void SendForce(Vector3 aforce)
	{
		// Packs the vector as "x,y,z" for GetForce, which splits on the commas.
		PhotonNetwork.RPC("GetForce", aforce.x + "," + aforce.y + "," + aforce.z);
		Debug.Log("SENT FORCE" + aforce);
	}
	
	public virtual void GetForce(string data)
	{
		Debug.Log("GotForce");
		timeout = 0;
		string[] parts = data.Split(","[0]);
		force = new Vector3(UnityBuiltins.parseFloat(parts[0]),UnityBuiltins.parseFloat(parts[1]),UnityBuiltins.parseFloat(parts[2]));
		Debug.Log("GOT FORCE" + force);
	}
	
	public virtual void SendCelly()
	{
		PhotonNetwork.RPC("GetCelly");
		Debug.Log("SENT CELLY");
	}
	
	public virtual void GetCelly()
	{
		timeout = 0;
		NewPlayerControl playerScript = (NewPlayerControl) GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(NewPlayerControl));
		Debug.Log("GOT CELLY");
		playerScript.Celly();
		
	}
	
	public virtual void SendOver()
	{
		PhotonNetwork.RPC("GetOver", "");
		Debug.Log("SendOver");
	}
	
	public virtual void SendMode()
	{
		PhotonNetwork.RPC("GetMode", mode);
	}
	public virtual void GetMode(string data)
	{
		timeout = 0;
		mode = UnityBuiltins.parseInt(data);
		Application.LoadLevel("Loading Screen");
	}
	
	public virtual void SendLevel()
	{
		recievedInfo = false;
		// The payload is level&goals&winds&obstacles. For example, level 3, one goal (1,2,3), one
		// wind 0.5 and one obstacle group holding (4,5,6) give "3&1,2,3|&0.5|&4,5,6|#".
		// recievedInfo stays false until the peer answers through InfoRecieved.
		string str = level + ("&" + (((getGoalString() + "&") + getWindString()) + "&"))+getObstacleString();
		Debug.Log(str);
		PhotonNetwork.RPC("GetLevel", str);

	}
	
	public virtual void GetVoice(string data)
	{
		oppVoice = (data=="on");
		
	}
	
	public virtual void SendVoice()
	{
		PhotonNetwork.RPC("GetVoice", voiceState ? "on" : "off");
	}
	
	public virtual void GetLevel(string data)
	{
		timeout = 0;
		
		Debug.Log("GET LEVEL:" + data);
		
		// Needs at least four "&" parts. The three parsers push onto the current arrays rather
		// than replacing them, so these match the peer's layout only when the arrays start empty,
		// as Start and Reset leave them.
		string[] dataParts = data.Split("&"[0]);
		
		level = UnityBuiltins.parseInt(dataParts[0]);
		
		Debug.Log("START");
		getGoals(dataParts[1]);
		getWinds(dataParts[2]);
		getObstacles(dataParts[3]);
		Debug.Log("FINISH");
		recievedInfo = true;
		PhotonNetwork.RPC("InfoRecieved", "Success");
		
	}
	
	public virtual void InfoRecieved(string data)
	{
		if(data=="Success")
			recievedInfo = true;
	}
	
	
	/// <summary>
	/// The coroutine sends the voice state first, then a sortable "s" timestamp and the character
	/// code joined by "&amp;"; ready stays true for 10 seconds.
	/// </summary>
	public virtual IEnumerator SendReady()
	{
		SendVoice();
		
		ready = true;
		
		time = DateTime.UtcNow.AddSeconds(10);
		PhotonNetwork.RPC("GetReady", time.ToString("s") + "&" + NewPlayerControl.CharacterCode());
		
		yield return new WaitForSeconds(10);
		
		 ready = false;
	}
	
	public virtual IEnumerator GetReady(string data)	
	{
		timeout = 0;
		otherReady = true;
		
		string[] parts = data.Split("&"[0]);
		
		timeout = 0;
		
		// The first code received is kept and later ones are ignored until Reset sets oppCode back
		// to "".
		if(oppCode.Length<=0)
			oppCode = parts[1];  
		
		Debug.Log("GET CODE:" + oppCode);
		 
		time = DateTime.Parse(parts[0]);
		
		 yield return new WaitForSeconds(10);
		
		 otherReady = false;
	}
	
	public virtual void SendScore()
	{
		Debug.Log("SendScore");
		PhotonNetwork.RPC("GetScore", ScoreManager.score);
		// In mode 1, sending a score hands the turn over; the peer's GetScore takes it.
		if(mode==1)
		if(myTurn)
		{
			myTurn = false;
			Debug.Log("Setting myTurn to False!");
		}
	}
	
	public virtual void getTurn(string data)
	{
		Debug.Log("GetTurn"+data);
		
		timeout = 0;
		
		string[] dataParts = data.Split("&"[0]);
		
		// The payload is "x,y,z&celly&score", as built by sendTurn. For example, "1,0,2&1&5" gives
		// force (1,0,2), shouldCelly true and opponentsScore 5; then the puck replays the
		// opponent's shot.
		shouldCelly = (UnityBuiltins.parseInt(dataParts[1])==1);
		
		string[] vectorParts = dataParts[0].Split(","[0]);

		force = new Vector3(UnityBuiltins.parseFloat(vectorParts[0]),UnityBuiltins.parseFloat(vectorParts[1]),UnityBuiltins.parseFloat(vectorParts[2]));
		opponentsScore = UnityBuiltins.parseInt(dataParts[2]);
		
		PuckControl puckScript = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		
		puckScript.PlayOpponentTurn();
	}
	
	public virtual void sendTurn(Vector3 aForce, bool celly, int score)
	{
		String str = aForce.x + "," + aForce.y + "," + aForce.z + "&";
		str+=(celly?"1":"0")+ "&";
		str+=score;
		Debug.Log("SendTurn" + str);
		PhotonNetwork.RPC("getTurn", str);
	}
	
	public virtual void GetScore(string data)
	{
		Debug.Log("GetScore"+data);
		timeout = 0;
		opponentsScore = UnityBuiltins.parseInt(data);
		
		// The turn only moves when this side didn't already have it, so a repeated score message
		// doesn't switch models twice.
		if(connected&&mode==1)
		if(!myTurn)
		{
			myTurn = true;
			NewPlayerControl playerScript = (NewPlayerControl) GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(NewPlayerControl));
			PuckControl puckScript = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
			playerScript.SwitchNetModels(puckScript.transform); 
			Debug.Log("Setting myTurn to true!");
		}
	}
	
	public virtual void SetShots(string data)
	{
		Debug.Log("SetShots");
		int shots = UnityBuiltins.parseInt(data);
		opponentShots = shots;
		finished = true;
		Debug.Log("Setting");
	}
	
	public virtual string getGoalString() 
	{
		string str = "";
		// Each goal ends with "|", so the string carries a trailing separator.
		foreach(Vector3 v in goalPosns)
			str+=  v.x + "," + v.y + "," + v.z + "|";
		
		Debug.Log(str);
		return str;
	}
	
	public virtual void getGoals(  String goalString)
	{
		String[] goalParts = goalString.Split("|"[0]);
		
		foreach(String g in goalParts)
		{
			Debug.Log("GOAL:"+g);
			String[] vectorParts = g.Split(","[0]);
			
			// Skips the empty part that the trailing "|" leaves.
			if(vectorParts.Length>1)
			goalPosns.push(new Vector3(UnityBuiltins.parseFloat(vectorParts[0]),UnityBuiltins.parseFloat(vectorParts[1]),UnityBuiltins.parseFloat(vectorParts[2])));
		}
	}
	
	public virtual string getWindString() 
	{
		
		string str = "";
		// The foreach casts each element, so winds must hold only floats.
		foreach(float w in winds)
			str+= w.ToString() + "|";
		
		return str;
	} 
	
	
	public virtual void getWinds( String  windString)
	{
		
		String[] windParts = (windString).Split("|"[0]);
		foreach(String w in windParts)
			if(w.Length>0)
				winds.push(UnityBuiltins.parseFloat(w));
	}
	
	public virtual string getObstacleString() 
	{
		string str = "";
		
		// Each element is itself an array of Vector3 points; points end with "|" and each group
		// ends with "#".
		foreach(UnityScript.Lang.Array a in obstaclePosns)
		{
			string s = "";
			
			foreach(Vector3 v in a)
			s+=  v.x + "," + v.y + "," + v.z + "|";
		
			str+=s+"#";
		}
		
		return str;
	}
	
	public virtual void getObstacles(  String obstaclesString)
	{
		
		// "#" closes each group, so the empty part after the last one is dropped before splitting.
		Array obstacles = (Array)obstaclesString.Substring(0, Math.Max(obstaclesString.Length - 1, 0)).Split("#"[0]);
		
		foreach(String o in obstacles)
		{
			Array obstacleArray = new Array();
			
			
			// Parts of length 0 or 1 yield an empty group rather than being parsed.
			if(o.Length>1)
			{
				Array obstacleParts = (Array)o.Split("|"[0]);
				
				foreach(String s in obstacleParts)
				if(s.Length>1)
				{
					Debug.Log("POSN STRING:"+ s);
					string[] vectorParts = s.Split(","[0]);
					obstacleArray.push(new Vector3(UnityBuiltins.parseFloat(vectorParts[0]),UnityBuiltins.parseFloat(vectorParts[1]),UnityBuiltins.parseFloat(vectorParts[2])));
				}
			}	
			
			// Pushed even when o is empty, so every "#"-closed part yields one group.
			obstaclePosns.push(obstacleArray);
		}
	}
}
