using UnityEngine;

public class TutorialCycle : MonoBehaviour {

	public UIAtlas atlas1;
	public UIAtlas atlas2;
	public UISprite sprite;
	int clicks;
	
	// Use this for initialization
	void Start () {
		// Clicks 2–3 keep the starting atlas, 4–5 switch to atlas2, and the click that makes it 6
		// loads MainMenu.
		clicks = 1;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		clicks++;
		if(clicks >= 6){
			Application.LoadLevel("MainMenu");
		}else{
			if(clicks > 3){
				sprite.atlas = atlas2;
			}
			
			sprite.spriteName = "tutorial" + clicks;
			
		}
	}
}
