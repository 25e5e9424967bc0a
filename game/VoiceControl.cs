/*
 * Data holder with a sliced sprite, a selected flag and network info.
 */
using UnityEngine;

[System.Serializable]
public class VoiceControl : MonoBehaviour {
	public UISlicedSprite sprite;
	public bool selected;
	public NetworkInfo networkInfo;
}
