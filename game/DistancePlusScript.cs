/*
 * Each click raises the puck's custom distance by one, never above 60, and shows it on
 * DistanceLabel; Start writes the initial "10 m".
 */
using UnityEngine;

[System.Serializable]
public class DistancePlusScript : MonoBehaviour {
	public PuckControl puck;
	public UILabel distanceLabel;
	
	// Use this for initialization
	void  Start (){
		puck = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		distanceLabel = (UILabel) GameObject.Find("DistanceLabel").GetComponent(typeof(UILabel));
		distanceLabel.text = 10 + " m";
	}
	
	// Update is called once per frame
	void  Update (){
	}
	
	void OnClick () {
		if (puck.customDistance < 60) puck.customDistance = puck.customDistance + 1;
		distanceLabel.text = puck.customDistance + " m";
	}
}
