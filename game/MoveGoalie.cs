/*
 * Sways the object sideways once start is set. The first tween moves it 1 unit left over 2.5
 * seconds. Each time it lands exactly on the target, the direction flips and a 5-second tween
 * begins, so it keeps moving between its start and one unit left.
 */
using UnityEngine;

[System.Serializable]
    public class MoveGoalie : MonoBehaviour
    {
        Vector3 goalPosn;
        public bool start;
        bool left = true;
        public virtual void Update()
        {
            if (start)
            {
                start = false;
                goalPosn = (transform.position + new Vector3(((!(left) ? 1 : -1)), 0, 0));
                left = !(left);
                TweenPosition.Begin(gameObject, 2.5f, goalPosn);
            }
            else
            {
                // Exact vector equality means the next leg starts only after the tween ends
                // precisely on goalPosn.
                if ((transform.position == goalPosn))
                {
                    goalPosn.x = goalPosn.x + ((!(left) ? 1 : -1));
                    left = !(left);
                    TweenPosition.Begin(gameObject, 5, goalPosn);
                }
            }
        }
    }
