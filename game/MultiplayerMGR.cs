using UnityEngine;

/// <summary>
/// Entry point for connecting to Photon before the lobby is used.
/// </summary>
public class MultiplayerMGR : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

	public void loadLobby()
	{
		Debug.Log ("Lobby loaded");
		// Photon only matches clients that pass the same version string.
		PhotonNetwork.ConnectUsingSettings("v1.0");
	}
	
}
