/*
 * Slides a menu's buttons in from the side when the scene starts. The slide coroutine finds every
 * Button-tagged object, sorts them top to bottom, disables their colliders and pushes them 1000
 * units right. It then tweens them back one by one, 0.05 seconds apart and 0.5 seconds each, and
 * re-enables the colliders after a final wait.
 */
using UnityEngine;

[System.Serializable]
    public class SlideIn : MonoBehaviour
    {
        UnityScript.Lang.Array buttons;
        public virtual void Start()
        {
            StartCoroutine(slide());
        }
        public virtual System.Collections.IEnumerator slide()
        {
            GameObject[] found = GameObject.FindGameObjectsWithTag("Button");
            // The comparer subtracts a's y from b's, so higher buttons come first. The difference
            // is truncated to an int, so buttons less than one unit apart compare as equal.
            System.Array.Sort(found, ((GameObject a, GameObject b) => ((int)(b.transform.localPosition.y - a.transform.localPosition.y))));
            buttons = (UnityScript.Lang.Array)found;
            System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(buttons);
            while (enumerator.MoveNext())
            {
                GameObject button = ((GameObject)(enumerator.Current));
                BoxCollider bc = ((BoxCollider)(button.GetComponent(typeof(BoxCollider))));
                if (bc)
                {
                    bc.enabled = false;
                }
                // Colliders are disabled before moving, so buttons can't be clicked while
                // off-screen or in motion.
                button.transform.localPosition = button.transform.localPosition + new Vector3(1000, 0, 0);
            }
            System.Collections.IEnumerator enumerator_1 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(buttons);
            while (enumerator_1.MoveNext())
            {
                GameObject button = ((GameObject)(enumerator_1.Current));
                yield return new WaitForSeconds(0.05f);
                TweenPosition.Begin(button, 0.5f, (button.transform.localPosition - new Vector3(1000, 0, 0)));
            }
            // This wait matches the 0.5-second tween length, so the last button arrives before
            // clicks are allowed again.
            yield return new WaitForSeconds(0.5f);
            System.Collections.IEnumerator enumerator_2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(buttons);
            while (enumerator_2.MoveNext())
            {
                GameObject button = ((GameObject)(enumerator_2.Current));
                BoxCollider bc2 = ((BoxCollider)(button.GetComponent(typeof(BoxCollider))));
                if (bc2)
                {
                    bc2.enabled = true;
                }
            }
        }
    }
