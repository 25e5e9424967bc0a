/*
 * Each click raises the puck's custom placement by one, never above 5, and shows it on
 * PlacementLabel, e.g. "3 m"; at 5 only the label refreshes.
 */
using UnityEngine;

[System.Serializable]
public class PlacementPlusScript : MonoBehaviour {
	public PuckControl puck;
	public UILabel placementLabel;
	
	// Use this for initialization
	void  Start (){
		puck = (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		placementLabel = (UILabel) GameObject.Find("PlacementLabel").GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void  Update (){
	}
	
	void OnClick () {
		if (puck.customPlacement < 5) puck.customPlacement = puck.customPlacement + 1;
		placementLabel.text = puck.customPlacement + " m";
	}
}
