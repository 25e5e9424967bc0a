/*
 * Mode button. It stores its inspector-set mode in NetworkInfo, sends it to the peer, and opens
 * level selection.
 */
using UnityEngine;

[System.Serializable]
public class SetMode : MonoBehaviour
{
    /// <summary>
    /// LevelLoader shows 0 as "Time Challenge" and any other value as "Classic".
    /// </summary>
    public int mode;

    public virtual void OnClick ()
    {
        NetworkInfo networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        networkInfo.mode = mode;
        networkInfo.SendMode();
        Application.LoadLevel("LevelSelect");
    }
    
    
}
