using UnityEngine;

public class Popup : MonoBehaviour {
	public string title;
	public string message;
	//Simple popup message display script, will only work on android
	void OnClick(){
		// Android alert through the Etcetera plugin with one Okay button.
		EtceteraAndroid.showAlert(title,message,"Okay");
	}
}
