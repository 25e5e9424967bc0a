/*
 * A click handler: with a network session connected, it sets initiated on NetworkInfo and
 * disconnects; otherwise it loads the MainMenu scene.
 */
using UnityEngine;

[System.Serializable]
public class DisconnectQuit : MonoBehaviour
{
	private NetworkInfo networkInfo;
	public virtual void  Start (){
		networkInfo = (NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
	}

	public virtual void  OnClick (){
		if( networkInfo.connected ) {
			networkInfo.initiated = true;
			networkInfo.Disconnect();
		} else {
			Application.LoadLevel("MainMenu");
		}
	}

}
