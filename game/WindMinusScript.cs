using UnityEngine;

/// <summary>
/// Lowers the custom wind speed in steps of 0.01, and the label shows speed×500, so one step is 5
/// mph.
/// </summary>
[System.Serializable]
public class WindMinusScript : MonoBehaviour
{
	public PuckControl puck;
	public UILabel speedLabel;

	// Use this for initialization
	public virtual void  Start (){
		puck = (PuckControl)GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
		speedLabel = (UILabel)GameObject.Find("SpeedLabel").GetComponent(typeof(UILabel));
		// Resets only the label; the stored speed keeps whatever value the puck already has.
		speedLabel.text = "00 mph";
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}

	public virtual void  OnClick (){
		// The check is against half a step, so a small remainder left by float drift does not take
		// one more step below zero.
		if( puck.customWindSpeed > 0.005f )
		{
			puck.customWindSpeed -= 0.01f;
		}
		speedLabel.text = ((puck.customWindSpeed*500).ToString("00")) + " mph";
	}
	
}
