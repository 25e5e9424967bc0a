/*
 * Restarts a round in place. It resets NetworkInfo but keeps its mode, sets the timer back to 60
 * seconds, restores normal time scale, and clears the game-over, pause and score state.
 */
using UnityEngine;

[System.Serializable]
    public class ResetClick : MonoBehaviour
    {
        public virtual void OnClick()
        {
            NetworkInfo networkInfo = ((NetworkInfo)(GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))));
            // Saved before Reset and written back afterward, so the game mode survives the reset.
            int mode = networkInfo.mode;
            networkInfo.Reset();
            networkInfo.mode = mode;
            TimeManager timeScript = ((TimeManager)(GameObject.Find("TimeManager").GetComponent(typeof(TimeManager))));
            timeScript.timeRemaining = 60;
            Time.timeScale = 1;
            NetworkGameOverManager.show = false;
            GameOverManager.show = false;
            Pause.paused = false;
            ScoreManager.Reset();
        }
    }
