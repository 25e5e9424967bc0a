/*
 * Ready button. Once a level of 1 or higher is chosen, it runs SendReady on NetworkInfo.
 * LevelLoader loads the level when both players are ready.
 */
using UnityEngine;

[System.Serializable]
public class NetworkNextLevel : MonoBehaviour
{
    public virtual void OnClick ()
    {
        NetworkInfo networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        if(networkInfo.level >= 1)
        { 
            // The coroutine runs on NetworkInfo's object, so it is not tied to this button's
            // lifetime.
            networkInfo.StartCoroutine(networkInfo.SendReady());
            if(networkInfo.otherReady)
                Debug.Log("Attempting to load...");
        }
    }
    
}
