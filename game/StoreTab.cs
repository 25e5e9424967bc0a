/*
 * Switches the store between four grids found by name (shirt, pants, hat, stick), and highlights
 * the tab whose type matches the activeType shared by all tabs.
 */
using UnityEngine;
using System;

public enum ClothingType{
	Shirt,
	Pants,
	Hat,
	Stick
}

public class StoreTab : MonoBehaviour {

	public ClothingType type;
	private GameObject shirtGrid;
	private GameObject pantsGrid;
	private GameObject hatGrid;
	private GameObject stickGrid;
	private UIDraggablePanel dragPanel;
	private string activeName;
	private string inactiveName;
	private UISprite sprite;
	private bool ran;
	
	/// <summary>
	/// Static, so one click changes every tab's highlight on its next Update.
	/// </summary>
	private static ClothingType activeType;

	// Use this for initialization
	void Start () {
		shirtGrid = GameObject.Find("ShirtGrid");
		pantsGrid = GameObject.Find("PantsGrid");
		hatGrid = GameObject.Find("HatGrid");
		stickGrid = GameObject.Find("StickGrid");
		dragPanel = GameObject.Find("DragPanel").GetComponent<UIDraggablePanel>();
		
		sprite = gameObject.GetComponentInChildren<UISprite>();
		activeName = sprite.spriteName.Replace("inactive","active");
		inactiveName = sprite.spriteName;
		
		if(ran){ ran = false; } //reset
	}
	
	// Update is called once per frame
	void Update () {
		// On its first frame each tab runs its own OnClick, then forces the shirt grid visible and
		// activeType to Shirt, so the store opens on shirts whichever tab updates last.
		if(!ran){
			OnClick();
			NGUITools.SetActive(shirtGrid, false);
			NGUITools.SetActive(pantsGrid, false);
			NGUITools.SetActive(hatGrid, false);
			NGUITools.SetActive(stickGrid, false);
			NGUITools.SetActive(shirtGrid, true);
			dragPanel.ResetPosition();
			ran = true;
			activeType = ClothingType.Shirt;
		}	
		sprite.spriteName = (type==activeType) ? activeName : inactiveName;
	}
	
	void OnClick(){
		activeType = type;
		// Every grid is hidden first so that only the chosen one stays active; the panel is then
		// reset for the new grid.
		NGUITools.SetActive(shirtGrid, false);
		NGUITools.SetActive(pantsGrid, false);
		NGUITools.SetActive(hatGrid, false);
		NGUITools.SetActive(stickGrid, false);
		switch(type){
			case ClothingType.Shirt:
				NGUITools.SetActive(shirtGrid, true);
				break;
			case ClothingType.Pants:
				NGUITools.SetActive(pantsGrid, true);
				break;
			case ClothingType.Hat:
				NGUITools.SetActive(hatGrid, true);
				break;
			case ClothingType.Stick:
				NGUITools.SetActive(stickGrid, true);
				break;
		}
		
		dragPanel.ResetPosition();
	}
}
