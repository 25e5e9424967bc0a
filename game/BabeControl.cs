/*
 * Drives a character's reactions to contact. It loops the idle clip; entering its trigger plays a
 * splash and charges a 3-point penalty through the scene's TimeManager, and a collision plays a
 * hit and charges 5. Both contact handlers run as coroutines that raise off for two seconds.
 */
using UnityEngine;

[System.Serializable]
    public class BabeControl : MonoBehaviour
    {
        Animation modelAnimation;
        public bool off;
        public TimeManager timeScript;
        public virtual void Start()
        {
            timeScript = ((TimeManager)(GameObject.Find("TimeManager").GetComponent("TimeManager")));
            modelAnimation = ((Animation)(GetComponentInChildren(typeof(Animation))));
            modelAnimation.Play("idle");
        }
        public virtual void Update()
        {
            // Idle resumes only once neither reaction clip is playing, so a reaction always
            // finishes first. This line also clears off before the two-second wait ends.
            if (!(modelAnimation.IsPlaying("react_splash")))
            {
                if (!(modelAnimation.IsPlaying("react_hit")))
                {
                    modelAnimation.Play("idle");
                    off = false;
                }
            }
        }
        public virtual System.Collections.IEnumerator OnTriggerEnter(Collider other)
        {
            off = true;
            // No splash penalty is charged while the hit clip plays or while penalty5 is set.
            if (!(modelAnimation.IsPlaying("react_hit")) && !timeScript.penalty5)
            {
                timeScript.Penalty(3);
                modelAnimation.Play("react_splash");
            }
            yield return new WaitForSeconds(2);
            off = false;
        }
        public virtual System.Collections.IEnumerator OnCollisionEnter(Collision other)
        {
            off = true;
            modelAnimation.Play("react_hit");
            timeScript.Penalty(5);
            yield return new WaitForSeconds(2);
            off = false;
        }
    }
