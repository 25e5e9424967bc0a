/*
 * On click, logs a url_ event through both analytics bindings, then opens the configured url.
 */
using UnityEngine;

[System.Serializable]
public class LaunchSite : MonoBehaviour
{
	public string url;
	public virtual void  OnClick (){
		FlurryBinding.logEvent("url_" + url,false);
		FlurryAndroid.logEvent("url_" + url,false);
		Application.OpenURL(url);
	}
}
