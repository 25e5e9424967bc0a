/*
 * Single-player continue button. It advances ScoreManager.lastLevel by one, hands that level to
 * Redirect, and loads the Redirect scene.
 */
using UnityEngine;

[System.Serializable]
public class NextLevel : MonoBehaviour
{
    
    public virtual void Start ()
    {
    
    }
    
    public virtual void Update ()
    {
    
    }
    
    public virtual void OnClick ()
    {
        Redirect.level = (int) ScoreManager.lastLevel + 1;
        ScoreManager.lastLevel = (Level) ((int) ScoreManager.lastLevel + 1);
        Application.LoadLevel("Redirect");
    }
    
}
