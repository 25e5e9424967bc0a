/*
 * A level-select button that slides the menu buttons out, then loads the chosen level through the
 * Redirect scene. Start caches the Button-tagged objects sorted top to bottom. OnClick runs as a
 * coroutine: it disables each button's collider and tweens it 1000 units right, 0.05 seconds
 * apart. It then stores the level on NetworkInfo and, after 0.3 seconds, sets Redirect.level and
 * loads Redirect.
 */
using UnityEngine;

[System.Serializable]
    public class SlideLevelSelect : MonoBehaviour
    {
        public Level nextLevel;
        public bool checkConnection;
        UnityScript.Lang.Array buttons;
        public virtual void Start()
        {
            GameObject[] found = GameObject.FindGameObjectsWithTag("Button");
            System.Array.Sort(found, ((GameObject a, GameObject b) => ((int)(b.transform.localPosition.y - a.transform.localPosition.y))));
            buttons = (UnityScript.Lang.Array)found;
        }
        public virtual System.Collections.IEnumerator OnClick()
        {
            // Only carrier and local-area reachability count, so NotReachable leaves connected
            // false.
            bool connected = ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork));
            // With checkConnection false, the network is not checked at all; otherwise an
            // unconnected device gets an alert and nothing slides or loads.
            if ((((checkConnection && connected)) || !(checkConnection)))
            {
                System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(buttons);
                while (enumerator.MoveNext())
                {
                    GameObject button = ((GameObject)(enumerator.Current));
                    BoxCollider bc = ((BoxCollider)(button.GetComponent(typeof(BoxCollider))));
                    if (bc)
                    {
                        bc.enabled = false;
                    }
                    TweenPosition.Begin(button, 0.5f, (button.transform.localPosition + new Vector3(1000, 0, 0)));
                    yield return new WaitForSeconds(0.05f);
                }
                NetworkInfo networkInfo = ((NetworkInfo)(GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))));
                // Set before the branch below, so NetworkInfo holds nextLevel even when Redirect
                // is sent somewhere else.
                networkInfo.level = ((int)(nextLevel));
                yield return new WaitForSeconds(0.3f);
                // An active network game goes through the fixed Multiplayer or LoadingScreen level
                // instead of nextLevel, and lastLevel is left unchanged.
                if ((networkInfo.connected && networkInfo.mode != -1))
                {
                    // For example, a connected game whose nextLevel is MainMenu goes to
                    // Multiplayer, and any other nextLevel goes to LoadingScreen.
                    if (nextLevel == Level.MainMenu)
                    {
                        Redirect.level = (int) Level.Multiplayer;
                        Application.LoadLevel("Redirect");
                    }
                    else
                    {
                        Redirect.level = (int) Level.LoadingScreen;
                        Application.LoadLevel("Redirect");
                    }
                }
                else
                {
                    Redirect.level = ((int)(nextLevel));
                    // TryAgain reloads lastLevel, so only choices made outside an active network
                    // game become the retry target.
                    ScoreManager.lastLevel = nextLevel;
                    Application.LoadLevel("Redirect");
                }
            }
            else
            {
                EtceteraAndroid.showAlert("Connection Required", "Connect to network to use the leaderboards.", "Okay");
                Debug.Log("Not connected");
            }
        }
    }
