/*
 * Stores a control setting and shows it on the easy and pro buttons. Clicking a button writes its
 * key to the Control preference, and both Start and each click call SetSprite to redraw. SetSprite
 * sets both sprites to inactive, then lights the one matching the stored value. A stored "medium"
 * or any other value leaves both inactive.
 */
using UnityEngine;

[System.Serializable]
    public class ControlSwitch : MonoBehaviour
    {
        public string key;
        UISlicedSprite easySprite;
        UISlicedSprite mediumSprite;
        UISlicedSprite proSprite;
        public virtual void Start()
        {
            easySprite = ((UISlicedSprite)GameObject.Find("EasyButton").GetComponentInChildren(typeof(UISprite)));
            proSprite = ((UISlicedSprite)GameObject.Find("ProButton").GetComponentInChildren(typeof(UISprite)));
            SetSprite();
        }
        public virtual void Update()
        {
        }
        public virtual void OnClick()
        {
            PlayerPrefs.SetString("Control", key);
            SetSprite();
        }
        public virtual void SetSprite()
        {
            // Both sprites are reset first, so switching values clears the previous highlight.
            easySprite.spriteName = "button_difficulty_default_inactive@2x";
            proSprite.spriteName = "button_classic_inactive@2x";
            if ((PlayerPrefs.GetString("Control") == "easy"))
            {
                easySprite.spriteName = "button_difficulty_default_active@2x";
            }
            else
            {
                if ((PlayerPrefs.GetString("Control") == "medium"))
                {
                    return;
                }
                else
                {
                    if ((PlayerPrefs.GetString("Control") == "pro"))
                    {
                        proSprite.spriteName = "button_classic_active@2x";
                    }
                }
            }
        }
    }
