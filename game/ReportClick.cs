/*
 * On click, logs an event named clicked_ plus eventName through both FlurryBinding and
 * FlurryAndroid, passing false as the second argument.
 */
using UnityEngine;

[System.Serializable]
    public class ReportClick : MonoBehaviour
    {
        public string eventName;
        public virtual void Start()
        {
        }
        public virtual void Update()
        {
        }
        public virtual void OnClick()
        {
            FlurryBinding.logEvent(("clicked_" + eventName), false);
            FlurryAndroid.logEvent(("clicked_" + eventName), false);
        }
    }
