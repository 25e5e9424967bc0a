/*
 * Stores handedness. Each button writes its key to the Lefthanded preference on click, then
 * redraws both the left and right control buttons. SetSprite clears both to inactive and lights
 * the left one when the value is 1. Any other value, including 0 from an unset preference, lights
 * the right one.
 */
using UnityEngine;

[System.Serializable]
    public class LeftSwitch : MonoBehaviour
    {
        public int key;
        UISlicedSprite leftSprite;
        UISlicedSprite rightSprite;
        public virtual void Start()
        {
            leftSprite = ((UISlicedSprite)GameObject.Find("LeftControlButton").GetComponentInChildren(typeof(UISprite)));
            rightSprite = ((UISlicedSprite)GameObject.Find("RightControlButton").GetComponentInChildren(typeof(UISprite)));
            SetSprite();
        }
        public virtual void Update()
        {
        }
        public virtual void OnClick()
        {
            PlayerPrefs.SetInt("Lefthanded", key);
            SetSprite();
        }
        public virtual void SetSprite()
        {
            leftSprite.spriteName = "Option_button_left_inactive";
            rightSprite.spriteName = "Option_button_right_inactive";
            if ((PlayerPrefs.GetInt("Lefthanded") == 1))
            {
                leftSprite.spriteName = "Option_button_left";
            }
            else
            {
                rightSprite.spriteName = "Option_button_right";
            }
        }
    }
