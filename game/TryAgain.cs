/*
 * Retries the last level. It clears the game-over and pause state, restores time scale and resets
 * scores, then loads Redirect with ScoreManager.lastLevel as the target.
 */
using UnityEngine;

[System.Serializable]
    public class TryAgain : MonoBehaviour
    {
        public virtual void Start()
        {
        }
        public virtual void Update()
        {
        }
        public virtual void OnClick()
        {
            GameOverManager.show = false;
            Time.timeScale = 1;
            Pause.paused = false;
            ScoreManager.Reset();
            Redirect.level = ((int)(ScoreManager.lastLevel));
            Application.LoadLevel("Redirect");
        }
    }
