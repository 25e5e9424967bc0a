/*
 * Places goal objects relative to the puck's starting position and tracks whether each is shown.
 * Start records that position and limits the goal_scored clip to three buoy bones so it can blend
 * with other clips. RandomMove and Move place the goal and mark it visible, while Hide parks it at
 * x and z of -300 and marks it hidden. The static GetGoal returns the first Goal-tagged object
 * that is not hidden, or null.
 */
using UnityEngine;

[System.Serializable]
    public class GoalControl : MonoBehaviour
    {
        public float minDistance = 10;
        public float maxDistance = 30.0f;
        public float horizontalVariability = 10f;
        [System.NonSerialized]
        public static UnityScript.Lang.Array goals;
        public bool hidden = true;
        Animation modelAnimation;
        Vector3 initPosn;
        NetworkInfo networkInfo;
        public virtual void Start()
        {
            networkInfo = ((NetworkInfo)(GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo))));
            // All later placements are offsets from the puck's position at this goal's Start, so a
            // Puck-tagged object has to exist then.
            initPosn = GameObject.FindGameObjectWithTag("Puck").transform.position;
            modelAnimation = ((Animation)(GetComponentInChildren(typeof(Animation))));
            modelAnimation.Stop();
            // Only models that have a goal_scored clip get the mixing transforms; Animate checks
            // for Take 001 the same way.
            if (modelAnimation["goal_scored"])
            {
                modelAnimation["goal_scored"].AddMixingTransform(modelAnimation.transform.Find("buoy/Bone002"));
                modelAnimation["goal_scored"].AddMixingTransform(modelAnimation.transform.Find("buoy/Bone003"));
                modelAnimation["goal_scored"].AddMixingTransform(modelAnimation.transform.Find("buoy/Bone004"));
            }
        }
        public virtual void RandomMove()
        {
            hidden = false;
            // For example, with initPosn.x 0 and the default variability of 10, x lands between
            // -10 and 10. The next line puts z between 10 and 30 beyond initPosn.z, and y is kept.
            transform.position = new Vector3((initPosn.x + UnityEngine.Random.Range(-horizontalVariability, horizontalVariability)), transform.position.y, transform.position.z);
            transform.position = new Vector3(transform.position.x, transform.position.y, (initPosn.z + UnityEngine.Random.Range(minDistance, maxDistance)));
        }
        public virtual void Move(int x, int z)
        {
            // Unlike RandomMove, x and z are exact offsets, so Move(0, 0) sets x and z to the
            // puck's starting values.
            hidden = false;
            transform.position = new Vector3((initPosn.x + x), transform.position.y, transform.position.z);
            transform.position = new Vector3(transform.position.x, transform.position.y, (initPosn.z + z));
        }
        public virtual void Hide()
        {
            hidden = true;
            transform.position = new Vector3(-300, transform.position.y, transform.position.z);
            transform.position = new Vector3(transform.position.x, transform.position.y, -300);
        }
        public virtual void Animate()
        {
            if (modelAnimation["Take 001"])
            {
                modelAnimation.Play("Take 001");
            }
        }
        /// <summary>
        /// With several visible goals, the result is whichever comes first in
        /// FindGameObjectsWithTag's order.
        /// </summary>
        public static GameObject GetGoal()
        {
            goals = (UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Goal");
            System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(goals);
            GameObject goal;
            GoalControl goalScript;
            while (enumerator.MoveNext())
            {
                goal = ((GameObject)(enumerator.Current));
                goalScript = ((GoalControl)(goal.GetComponent(typeof(GoalControl))));
                if (!goalScript.hidden)
                {
                    return goal;
                }
            }
            return null;
        }
    }
