/*
 * Hides its own object on the first frame the puck has a parent transform; hidden keeps this to
 * one deactivation.
 */
using UnityEngine;

[System.Serializable]
public class LoadingPanel : MonoBehaviour
{
	public bool hidden = false;
	public PuckControl puck;

	public virtual void  Start (){
		hidden = false;
		puck = (PuckControl)GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
	}

	public virtual void  Update (){
		if( puck.transform.parent != null && !hidden  ) {
			hidden = true;
			NGUITools.SetActive(gameObject, false);
		}
	}
}
