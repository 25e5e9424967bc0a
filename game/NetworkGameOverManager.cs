/*
 * Shows the multiplayer game-over panel and decides the result. The static show flag, set by
 * CheckScore or by other scripts, controls the panel. The first frame it is true, the local shot
 * count is sent by RPC. Once NetworkInfo is finished and connected, Update starts DisplayStats
 * every frame. DisplayStats compares the local and opponent scores and sets the header. The played
 * and credited flags make the sounds, coin reward and win/loss counters happen once. CheckScore
 * ends a mode-1 match early when one side has clearly won.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class NetworkGameOverManager : MonoBehaviour
{
    /// <summary>
    /// Static, so any script can raise it, and Start does not reset it.
    /// </summary>
    [NonSerialized]
    public static bool show = false;
    
    private UILabel headerLabel;
    private UILabel endScoreLabel;
    private UILabel opponentLabel;
    
    private GameObject panel;
    
    private NetworkInfo networkInfo;
    /// <summary>
    /// Ensures SetShots is sent by RPC only once per component.
    /// </summary>
    private bool sent;
    private SoundManager soundMGR;
    private bool played = false;
    private bool credited = false;
    private UILabel coinsLabel;
    
    public virtual void Start ()
    {
        networkInfo = (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        soundMGR = (SoundManager) GameObject.FindGameObjectWithTag("SoundMGR").GetComponent(typeof(SoundManager));
        coinsLabel = (UILabel) GameObject.Find("netGongCoins").GetComponent(typeof(UILabel));
        panel = GameObject.Find("NetworkGameOver");
        headerLabel = (UILabel) GameObject.Find("netHeader").GetComponent(typeof(UILabel));
        endScoreLabel = (UILabel) GameObject.Find("netEndScore").GetComponent(typeof(UILabel));
        opponentLabel  = (UILabel) GameObject.Find ("OppScore").GetComponent(typeof(UILabel));
        headerLabel.text = "Waiting...";
        credited = false;
    }
    
    
    public virtual void Update ()
    {
        NGUITools.SetActive(panel, show);
        if(show)
        {
            if(!sent)
            {
                sent = true;
                PhotonNetwork.RPC("SetShots", ScoreManager.shots);
            }
            Pause.paused = false;
        }
        if(networkInfo.finished && networkInfo.connected)
        {
            StartCoroutine(DisplayStats());
        }
    }
    
    public virtual IEnumerator DisplayStats ()
    {
        
        // Only the first result waits two seconds. After played is set, later runs update the
        // labels immediately.
        if(!played)
            yield return new WaitForSeconds(2);
        // The score label is written before the mode-1 overwrite below. On the first pass it shows
        // the old score, and on later passes it shows shotsMade.
        endScoreLabel.text = ScoreManager.score.ToString();
        opponentLabel.text = networkInfo.opponentsScore.ToString();

        if(networkInfo.mode == 1)
            ScoreManager.score = (int) ScoreManager.shotsMade;
        
        
        if(networkInfo.opponentsScore < ScoreManager.score)
        {
            headerLabel.text = "You win!";

            if(!played)
            {
                // Guards the five-coin credit separately from played, so coins are added at most
                // once.
                if(!credited)
                {
                    credited = true;
                    StoreManager.addCredit(5);
                    coinsLabel.text = "You've earned 5 Coins!";
                }
                soundMGR.Play ("yay");
                soundMGR.Play ("buzz");
                played = true;
                // Mode 0 wins go to the tc counter and mode 1 wins to the classic counter. Other
                // modes record nothing, and the tie branch changes no counter.
                if(networkInfo.mode == 0)
                    UnityEngine.PlayerPrefs.SetInt("multi_tc_wins", UnityEngine.PlayerPrefs.GetInt("multi_tc_wins") + 1);
                else if(networkInfo.mode == 1)
                    UnityEngine.PlayerPrefs.SetInt("multi_classic_wins", UnityEngine.PlayerPrefs.GetInt("multi_classic_wins") + 1);
                
            }
        }
        else if(networkInfo.opponentsScore > ScoreManager.score)
        {
            coinsLabel.text = String.Empty;
            headerLabel.text = "You lose!";
            if(!played)
            {
                soundMGR.Play ("boo");
                soundMGR.Play ("buzz");
                played = true;
                if(networkInfo.mode == 0)
                    UnityEngine.PlayerPrefs.SetInt("multi_tc_losses", UnityEngine.PlayerPrefs.GetInt("multi_tc_losses") + 1);
                else if(networkInfo.mode == 1)
                    UnityEngine.PlayerPrefs.SetInt("multi_classic_losses", UnityEngine.PlayerPrefs.GetInt("multi_classic_losses") + 1);
            }
        }
        else
        {   
            if(!played)
            {
                soundMGR.Play ("yay");
                soundMGR.Play ("buzz");
                played = true;
            }
            headerLabel.text = "Tie game!";
            coinsLabel.text = String.Empty;
        }
    }
    
    public virtual IEnumerator CheckScore ()
    {
        Debug.Log("Checking score");
        if(networkInfo.connected && networkInfo.mode == 1)
        {
            // Mode 1 ends when one side reaches exactly 8 while the other has fewer. Past 8, a
            // side must lead by at least 2. For example, 10 against 8 ends because 10 > 9, but 9
            // against 8 does not.
            if((ScoreManager.shotsMade == 8 && networkInfo.opponentsScore < 8) || (ScoreManager.shotsMade > 8 && ScoreManager.shotsMade > networkInfo.opponentsScore + 1) || (networkInfo.opponentsScore == 8 && ScoreManager.shotsMade < 8) || (networkInfo.opponentsScore > 8 && ScoreManager.shotsMade + 1 < networkInfo.opponentsScore))
            {
                // After the three-second pause the panel is shown and the peer is told the match
                // is over.
                yield return new WaitForSeconds(3);
                show = true;
                networkInfo.SendOver();
            }
        }  
    }
    
}
