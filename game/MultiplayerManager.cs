/*
 * Runs the multiplayer lobby. Photon-style callbacks for a connected player or a found match mark
 * NetworkInfo as connected and send host information; a disconnect reports an error. Each frame,
 * Update shows the mode buttons only to a connected host after nextLevelPressed is set, and shows
 * a waiting message otherwise. While not connected, each frame starts a Timeout coroutine. Five
 * seconds later, if still unconnected, Timeout resets NetworkInfo, disconnects from Photon and
 * returns to the main menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MultiplayerManager : MonoBehaviour
{    

    private NetworkInfo networkInfo;
    public UILabel message;
    
    public UIButton gongshowButton;
    public UIButton timeAttackButton;

    public virtual void Start ()
    {
        networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        
          PlayerPrefs.SetInt("Network", 1);
    }
    
    public virtual void OnDisable ()
    {
    }


    /// <summary>
    /// Both callbacks do the same work, so either one is enough to mark the connection and announce
    /// the host.
    /// </summary>
    public virtual void playerConnected(string playerId) 
    {       
       	networkInfo.connected = true;
       	networkInfo.SendHost();
    }
     
    public virtual void matchmakerFoundMatch(int count)
    {
       	networkInfo.connected = true;
       	networkInfo.SendHost();
        Debug.Log("2matchmakerFoundMatch with expected player count: " + count); 
    }
      
    
    public virtual void playerDisconnected(string playerId) 
    {
        networkInfo.DisconnectError();
    }
    
      
    public virtual void Update ()
    {
        if(networkInfo.connected)
        {
            if(networkInfo.host)
            {
                if(networkInfo.nextLevelPressed)
                {
                    message.text = String.Empty;
                    // The buttons are enabled again here. The unconnected branch disables them,
                    // while the connected-but-waiting branches only hide them.
                    gongshowButton.enabled = true;
                    timeAttackButton.enabled = true;
                    NGUITools.SetActive(gongshowButton.gameObject, true);
                    NGUITools.SetActive(timeAttackButton.gameObject, true);
                }
                else
                {
                    message.text = "Waiting for player...";
                    NGUITools.SetActive(gongshowButton.gameObject, false);
                    NGUITools.SetActive(timeAttackButton.gameObject, false);
                }
            }    
            else
            {
                message.text = "Waiting for host...";
                NGUITools.SetActive(gongshowButton.gameObject, false);
                NGUITools.SetActive(timeAttackButton.gameObject, false);
            }
        }       
        else
        {
            message.text = "Waiting for host...";
            gongshowButton.enabled = false;
            timeAttackButton.enabled = false;
            NGUITools.SetActive(gongshowButton.gameObject, false);
            NGUITools.SetActive(timeAttackButton.gameObject, false);
            // This runs every frame while unconnected, so several Timeout coroutines can be
            // waiting at once.
            StartCoroutine(Timeout());
        }
    }
    
  
    public virtual IEnumerator Timeout ()
    {
        yield return new WaitForSeconds(5);
        // The check happens after the wait. A connection made during the five seconds cancels the
        // return to the main menu.
        if(!networkInfo.connected)
        {
            networkInfo.Reset();
            PhotonNetwork.Disconnect();
            Application.LoadLevel("MainMenu");
        }
    }
}
