using UnityEngine;
using System;

[Serializable]
public class NextLevelPressed : MonoBehaviour
{    
    /// <summary>
    /// Notifies the peer first, then changes scene through Redirect with level 8.
    /// </summary>
    public virtual void OnClick ()
    {
        NetworkInfo networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        networkInfo.SendNextLVL();
        Redirect.level = 8;
        Application.LoadLevel("Redirect");
    }
}
