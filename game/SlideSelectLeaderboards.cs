/*
 * A leaderboard-category button. When the device has carrier or local network access and the
 * LeaderboardManager has finished loading, it hands its level to the manager, hides its parent
 * menu and shows the board. Without a connection, it shows an alert and loads MainMenu.
 */
using UnityEngine;

[System.Serializable]
    public class SlideSelectLeaderboards : MonoBehaviour
    {
        public string level;
        LeaderboardManager lbm;
        UnityScript.Lang.Array buttons;
        public virtual void Start()
        {
            lbm = ((LeaderboardManager)(GameObject.Find("LeaderboardManager").GetComponent(typeof(LeaderboardManager))));
            GameObject[] found = GameObject.FindGameObjectsWithTag("Button");
            System.Array.Sort(found, ((GameObject a, GameObject b) => ((int)(b.transform.localPosition.y - a.transform.localPosition.y))));
            buttons = (UnityScript.Lang.Array)found;
        }
        public virtual void OnClick()
        {
            bool connected = ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork));
            if (connected)
            {
                // Clicks that arrive before doneLoading is set are ignored, with no retry or
                // message.
                if (lbm.doneLoading)
                {
                    lbm.selectedLevel = level;
                    // The parent is deactivated before lbm.show runs, so the menu is already
                    // hidden when the board appears.
                    NGUITools.SetActive(transform.parent.gameObject, false);
                    lbm.show();
                }
            }
            else
            {
                EtceteraAndroid.showAlert("Connection Required", "Connect to network to use the leaderboards.", "Okay");
                Application.LoadLevel("MainMenu");
            }
        }
    }
