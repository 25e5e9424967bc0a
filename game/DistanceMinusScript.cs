/*
 * Each click lowers the puck's custom distance by one, never below 10, and shows it on
 * DistanceLabel, e.g. "12 m"; at 10 only the label refreshes.
 */
using UnityEngine;

[System.Serializable]
public class DistanceMinusScript : MonoBehaviour {
	public PuckControl puck;
	public UILabel distanceLabel;
	
	// Use this for initialization
	void  Start (){
		puck = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		distanceLabel = (UILabel) GameObject.Find("DistanceLabel").GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void  Update (){
	}
	
	void OnClick () {
		if (puck.customDistance > 10) puck.customDistance = puck.customDistance - 1;
		distanceLabel.text = puck.customDistance + " m";
	}
}
