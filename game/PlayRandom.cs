using UnityEngine;

public class PlayRandom : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick(){
		// Every click asks for a room with the same fixed name.
		PhotonNetwork.CreateRoom("Text");
		Debug.Log("ROOM COUNT:" + PhotonNetwork.GetRoomList().Length);
	}
}
