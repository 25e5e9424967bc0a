using UnityEngine;
using System;

[Serializable]
public class NextLevelPressed : MonoBehaviour
{    
    /// <summary>
    /// Notifies the peer first, then changes scene through Redirect to the Multiplayer lobby.
    /// </summary>
    public virtual void OnClick ()
    {
        NetworkInfo networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        networkInfo.SendNextLVL();
        Redirect.level = (int) Level.Multiplayer;
        Application.LoadLevel("Redirect");
    }
}
