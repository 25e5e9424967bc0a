/*
 * At start, stops the child model's animation and plays the rocking clip only when rocking is set,
 * so the model otherwise stays still.
 */
using UnityEngine;

[System.Serializable]
    public class BoatControl : MonoBehaviour
    {
        public bool rocking;
        Animation modelAnimation;
        public virtual void Start()
        {
            modelAnimation = ((Animation)(GetComponentInChildren(typeof(Animation))));
            modelAnimation.Stop();
            if (rocking)
            {
                modelAnimation.Play("rocking");
            }
        }
    }
