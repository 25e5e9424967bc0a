/*
 * An on/off toggle stored as an int preference under key. A stored 1 shows the off sprite and any
 * other value shows the on sprite. Start draws the current state, and each click flips the stored
 * value between 0 and 1 and updates the sprite.
 */
using UnityEngine;

[System.Serializable]
    public class Switch : MonoBehaviour
    {
        public string key;
        UISlicedSprite image;
        public virtual void Start()
        {
            image = ((UISlicedSprite)GetComponentInChildren(typeof(UISprite)));
            image.spriteName = ((PlayerPrefs.GetInt(key) != 1) ? "button_options_on" : "button_options_off");
        }
        public virtual void Update()
        {
        }
        public virtual void OnClick()
        {
            Debug.Log("CLICK");
            // An unset key reads as 0, so the first click stores 1 and shows the off sprite.
            if ((PlayerPrefs.GetInt(key) == 1))
            {
                PlayerPrefs.SetInt(key, 0);
                image.spriteName = "button_options_on";
                Debug.Log("ON");
            }
            else
            {
                Debug.Log("OFF");
                PlayerPrefs.SetInt(key, 1);
                image.spriteName = "button_options_off";
            }
        }
    }
