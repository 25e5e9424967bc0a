/*
 * Forwards a click to sendLogin on the LoginManager object in the scene.
 */
using UnityEngine;

[System.Serializable]
    public class sendLogin : MonoBehaviour
    {
        public virtual void OnClick()
        {
            ((LoginManager)(GameObject.Find("LoginManager").GetComponent(typeof(LoginManager)))).sendLogin();
        }
    }
