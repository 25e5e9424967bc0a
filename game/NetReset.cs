/*
 * On scene start, clears NetworkInfo's nextLevelPressed flag, so each new scene begins with it
 * unset.
 */
using UnityEngine;

[System.Serializable]
    public class NetReset : MonoBehaviour
    {
        public virtual void Start()
        {
            NetworkInfo networkInfo = ((NetworkInfo)(GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))));
            networkInfo.nextLevelPressed = false;
        }
    }
