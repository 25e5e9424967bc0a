/*
 * On click, raises the puck's customWindSpeed by 0.01 and shows the speed on SpeedLabel in mph,
 * scaled by 500.
 */
using UnityEngine;

[System.Serializable]
public class WindPlusScript : MonoBehaviour
{
	public PuckControl puck;
	public UILabel speedLabel;

	// Use this for initialization
	public virtual void  Start (){
		puck = (PuckControl)GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		speedLabel = (UILabel)GameObject.Find("SpeedLabel").GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}

	public virtual void  OnClick (){
		// Each step adds 5 mph, and the cap is checked before adding. For example, 0.19 shows as
		// 95 mph, and one more click gives about 100 mph.
		if( puck.customWindSpeed*500 < 100 )
		{
			puck.customWindSpeed += 0.01f;
		}
		speedLabel.text = ((puck.customWindSpeed*500).ToString("00")) + " mph";
	}
	
}
