/*
 * On scene start, restores normal time scale and clears the game-over flags, pause state and
 * scores.
 */
using UnityEngine;

[System.Serializable]
    public class ResetScore : MonoBehaviour
    {
        public virtual void Start()
        {
            Time.timeScale = 1;
            NetworkGameOverManager.show = false;
            GameOverManager.show = false;
            Pause.paused = false;
            ScoreManager.Reset();
        }
    }
