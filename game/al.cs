using UnityEngine;

/// <summary>
/// Holds only empty Unity callbacks.
/// </summary>
[System.Serializable]
public class al : MonoBehaviour
{
	public virtual void  Awake (){
		
	}

	// Use this for initialization
	public virtual void  Start (){
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
}
