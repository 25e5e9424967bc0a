/*
 * Keeps this object riding a wave. Start attaches it to the bone nearest to it on the
 * WaveControl-tagged object, and every frame adds that bone's vertical change to the object's own
 * y. Unless the object is stationary, any move in x or z makes it pick the nearest bone again.
 */
using System;
using UnityEngine;

[Serializable]
public class PinToWave : MonoBehaviour
{
    private WaveControl waveControl;

    private Vector3 prevPosn;

    public bool stationary = false;

    public Transform following;

    public float followingY;

    public virtual void Start()
    {
        GameObject wavey = GameObject.FindGameObjectWithTag("WaveControl");
        if (wavey)
        {
            waveControl =
                (WaveControl) wavey.GetComponent(typeof(WaveControl));
        }
        if (waveControl)
        {
            following = waveControl.GetNearestBone(transform.position);
            followingY = following.position.y;
        }
    }

    public virtual void Update()
    {
        if (waveControl)
        {
            if (!stationary)
            {
                if (prevPosn.x != transform.position.x
                    || prevPosn.z != transform.position.z)
                {
                    Debug.Log("Finding new");
                    following = waveControl.GetNearestBone(transform.position);
                    followingY = following.position.y;
                }
                prevPosn = transform.position;
            }
            Vector3 posn = transform.position;
            // Only the change since last frame is added, so the object keeps its own height offset
            // from the bone. After a re-pick, followingY has just been reset, so the object does
            // not jump.
            posn.y = transform.position.y + (following.position.y - followingY);
            transform.position = posn;
            followingY = following.position.y;
        }
    }
}
