/*
 * Stores the LeftModel preference from a button's key on click, then redraws the left and right
 * model direction buttons.
 */
using UnityEngine;

[System.Serializable]
    public class ModelSwitch : MonoBehaviour
    {
        public int key;
        UISlicedSprite leftSprite;
        UISlicedSprite rightSprite;
        public virtual void Start()
        {
            leftSprite = ((UISlicedSprite)GameObject.Find("LeftModelButton").GetComponentInChildren(typeof(UISprite)));
            rightSprite = ((UISlicedSprite)GameObject.Find("RightModelButton").GetComponentInChildren(typeof(UISprite)));
            SetSprite();
        }
        public virtual void Update()
        {
        }
        public virtual void OnClick()
        {
            PlayerPrefs.SetInt("LeftModel", key);
            SetSprite();
        }
        public virtual void SetSprite()
        {
            // SetSprite changes the sprites only for values 1 and 0; any other stored value leaves
            // them as they were.
            if ((PlayerPrefs.GetInt("LeftModel") == 1))
            {
                leftSprite.spriteName = "button_leftdirection_active@2x";
                rightSprite.spriteName = "button_rightdirection_inactive@2x";
            }
            else
            {
                // An unset preference reads as 0, so the right button shows active by default.
                if ((PlayerPrefs.GetInt("LeftModel") == 0))
                {
                    leftSprite.spriteName = "button_leftdirection_inactive@2x";
                    rightSprite.spriteName = "button_rightdirection_active@2x";
                }
            }
        }
    }
