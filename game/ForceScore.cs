/*
 * A button that forces a goal. Clicking it sets the puck's flags as if a shot had scored, adds 10
 * points through ScoreManager and TimeManager, and counts one made shot. When connected with
 * network mode 1, it also sends the same fixed force over the network. Start moves the button 1000
 * units down, out of view.
 */
using UnityEngine;

[System.Serializable]
    public class ForceScore : MonoBehaviour
    {
        public PuckControl puckScript;
        public TimeManager timeScript;
        public NetworkInfo networkInfo;
        public virtual void Start()
        {
            puckScript = ((PuckControl)(GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl))));
            timeScript = ((TimeManager)(GameObject.Find("TimeManager").GetComponent(typeof(TimeManager))));
            networkInfo = ((NetworkInfo)(GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))));
            transform.position = new Vector3(transform.position.x, (transform.position.y - 1000), transform.position.z);
        }
        public virtual void OnClick()
        {
            puckScript.tookTurn = true;
            puckScript.force = new Vector3(5, 5, 5);
            puckScript.shoot = true;
            puckScript.goal = true;
            puckScript.fixedI = 0;
            ScoreManager.Score(10, 0);
            timeScript.Score(10);
            ScoreManager.shotsMade += 1;
            // Every other mode, and any disconnected state, only logs.
            if ((networkInfo.connected && networkInfo.mode == 1))
            {
                Debug.Log("SENDING FORCE");
                networkInfo.SendForce(new Vector3(5, 5, 5));
            }
            else
            {
                Debug.Log("Not sending");
            }
        }
    }
