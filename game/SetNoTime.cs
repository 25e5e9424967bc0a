/*
 * On click, writes this button's noTime choice to the NoTime preference, as 1 for true and 0 for
 * false.
 */
using UnityEngine;

[System.Serializable]
    public class SetNoTime : MonoBehaviour
    {
        public bool noTime;
        public virtual void OnClick()
        {
            if (noTime)
            {
                PlayerPrefs.SetInt("NoTime", 1);
            }
            else
            {
                PlayerPrefs.SetInt("NoTime", 0);
            }
        }
    }
