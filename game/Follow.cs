/*
 * Keeps the camera aimed at the puck found by tag, and narrows its field of view as the puck moves
 * away. The view snaps back to 60 degrees once the camera comes within the follow distance of the
 * puck. Start must run first to fill target and prevPosn.
 */
using System;
using UnityEngine;

[Serializable]
public class Follow : MonoBehaviour
{
    private float distance;
    private float damping;
    private Vector3 prevPosn;
    private Vector3 totalDelta;
    private Transform target;
    private Transform goal;
    private PuckControl puckControl;

    public Follow()
    {
        this.distance = 5f;
        this.damping = 6f;
        this.totalDelta = Vector3.zero;
    }

    public virtual void Start()
    {
        this.puckControl =
            (PuckControl)
                GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
        this.target = this.puckControl.transform;
        this.prevPosn = this.target.position;
    }

    public virtual void LateUpdate()
    {
        // Also true when the puck is behind the camera; resetting totalDelta restarts the zoom
        // from 60.
        if (this.transform.position.z + this.distance >= this.target.position.z)
        {
            this.camera.fieldOfView = 60f;
            this.totalDelta = Vector3.zero;
        }
        else
        {
            this.goal = this.puckControl.goalScript.transform;
            var wantedRotation =
                Quaternion.LookRotation(
                    this.target.position - this.transform.position);
            if (this.target.position.y > -1.0f)
            {
                this.transform.rotation = Quaternion.Slerp(
                    this.transform.rotation,
                    wantedRotation,
                    Time.deltaTime*this.damping);
            }
            this.totalDelta += this.target.position - this.prevPosn;
            if ((((this.target.position.z < this.goal.position.z)
                   && (this.totalDelta.x < 5f))
                  && (this.totalDelta.x > -5f))
                && (this.target.position.y > -5f))
            {
                // Example: 10 units of forward travel gives 60 - 20 = 40 degrees; 25 or more
                // clamps to 10.
                this.camera.fieldOfView = Mathf.Clamp(
                    60f - (this.totalDelta.z*2f), 10f, 60f);
            }
        }
        // Set on both branches so each addition to totalDelta is one frame of movement.
        this.prevPosn = this.target.position;
    }
}
