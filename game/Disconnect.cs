/*
 * On start, finds the scene object named NetworkInfo and calls Disconnect on its NetworkInfo
 * component.
 */
using UnityEngine;

[System.Serializable]
public class Disconnect : MonoBehaviour
{
	public virtual void  Start (){
		NetworkInfo networkInfo = (NetworkInfo)GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
		networkInfo.Disconnect();
	}

	public virtual void  Update (){

	}

}
