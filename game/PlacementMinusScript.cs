/*
 * Each click lowers the puck's custom placement by one, never below -5, and shows it on
 * PlacementLabel; Start writes the initial "0 m".
 */
using UnityEngine;

[System.Serializable]
public class PlacementMinusScript : MonoBehaviour {
	public PuckControl puck;
	public UILabel placementLabel;
	
	// Use this for initialization
	void  Start (){
		puck = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		placementLabel = (UILabel) GameObject.Find("PlacementLabel").GetComponent(typeof(UILabel));
		placementLabel.text = 0 + " m";
	}
	
	// Update is called once per frame
	void  Update (){
	}
	
	void OnClick () {
		if (puck.customPlacement > -5) puck.customPlacement = puck.customPlacement - 1;
		placementLabel.text = puck.customPlacement + " m";
	}
}
