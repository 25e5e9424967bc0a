/*
 * Fills its label with net multiplayer records, wins minus losses, for time challenge and classic
 * modes. Unset keys count as 0, so 5 wins and 7 losses show -2.
 */
using UnityEngine;

[System.Serializable]
    public class RecordsSetter : MonoBehaviour
    {
        public UILabel label;
        public virtual void Start()
        {
            label = ((UILabel)(gameObject.GetComponent(typeof(UILabel))));
            int timeChallenge = (PlayerPrefs.GetInt("multi_tc_wins") - PlayerPrefs.GetInt("multi_tc_losses"));
            int classic = (PlayerPrefs.GetInt("multi_classic_wins") - PlayerPrefs.GetInt("multi_classic_losses"));
            label.text = ((("Time Challenge: " + timeChallenge) + " net wins \n" + "Classic: " + classic) + " net wins");
        }
    }
