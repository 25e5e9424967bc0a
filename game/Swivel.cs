/*
 * Swings this object around the puck's starting point about the vertical axis, one speed step per
 * late update. It is driven by the a/d keys or by a horizontal drag in a thumb zone of the screen.
 * The rotLeft and rotRight flags latch the direction: a key press sets one, and rotation continues
 * each frame until key-up, while a drag sets it from the sign of horizontal movement. totalDegrees
 * holds the net swing, so both inputs share the same maxDegrees limit.
 */
using System;
using UnityEngine;

[Serializable]
public class Swivel : MonoBehaviour
{
    public float speed;
    private float maxDegrees;
    private PuckControl puck;
    private Vector3 startPosn;
    private bool rotLeft;
    private bool rotRight;
    private Vector3 touchStart;
    private bool touching;
    private float totalDegrees;

    public Swivel()
    {
        this.speed = 1f;
        this.maxDegrees = 24f;
    }

    public virtual void Start()
    {
        this.puck =
            (PuckControl)
                GameObject.FindGameObjectWithTag("Puck").GetComponent("PuckControl");
        this.startPosn = this.puck.transform.position;
    }

    public virtual void LateUpdate()
    {
        if (Input.GetKeyDown("d") || this.rotLeft)
        {
            // The check runs before the step, so the swing can pass maxDegrees by one step: at 24
            // with speed 1 it goes to 25 and then stops.
            if (this.totalDegrees <= this.maxDegrees)
            {
                this.totalDegrees += this.speed;
                this.transform.RotateAround(
                    this.startPosn, Vector3.up, this.speed);
                this.rotLeft = true;
                this.rotRight = false;
            }
        }
        else if (Input.GetKeyDown("a") || this.rotRight)
        {
            if (this.totalDegrees >= -this.maxDegrees)
            {
                this.totalDegrees -= this.speed;
                this.transform.RotateAround(
                    this.startPosn, Vector3.up, -this.speed);
                this.rotRight = true;
                this.rotLeft = false;
            }
        }

        if (Input.GetKeyUp("a") || Input.GetKeyUp("d"))
        {
            this.rotLeft = false;
            this.rotRight = false;
        }

        if (Input.touchCount > 0)
        {
            var touch = Input.touches[0];
            if ((((touch.phase == TouchPhase.Began) && this.CheckPosition(
                    touch.position)) && !Pause.paused) && !Tutorial.showing)
            {
                this.touchStart = touch.position;
                this.touching = true;
            }
            if (this.touching)
            {
                // A frame with no horizontal movement keeps the previous direction, so a still
                // finger continues the swing; rightward movement picks rotLeft and leftward picks
                // rotRight.
                this.rotLeft = touch.deltaPosition.x == 0 && this.rotLeft
                      || touch.deltaPosition.x > 0;
                this.rotRight = touch.deltaPosition.x == 0 && this.rotRight
                       || touch.deltaPosition.x < 0;
                if (this.rotLeft)
                {
                    if (this.totalDegrees <= this.maxDegrees)
                    {
                        this.totalDegrees += this.speed;
                        this.transform.RotateAround(
                            this.startPosn, Vector3.up, this.speed);
                        this.rotLeft = true;
                        this.rotRight = false;
                    }
                }
                else if (this.rotRight)
                {
                    if (this.totalDegrees >= -this.maxDegrees)
                    {
                        this.totalDegrees -= this.speed;
                        this.transform.RotateAround(
                            this.startPosn, Vector3.up, -this.speed);
                        this.rotRight = true;
                        this.rotLeft = false;
                    }
                }
            }
            // Sliding out of the zone stops rotation just as lifting the finger does; touching
            // stays false until a new touch begins inside the zone.
            if ((touch.phase == TouchPhase.Ended)
                 || !this.CheckPosition(touch.position))
            {
                this.touching = false;
                this.rotLeft = false;
                this.rotRight = false;
            }
        }
    }

    public virtual bool CheckPosition(Vector2 posn)
    {
        // Uses integer math: on a 1920-wide screen, left-handed players use x above 1344 and
        // others x below 576. Screen y counts from the bottom, so the top eighth is excluded.
        return PlayerPrefs.GetInt("Lefthanded") != 0
            ? posn.x > Screen.width * 7 / 10 && posn.y < Screen.height * 7 / 8
            : posn.x < Screen.width * 3 / 10 && posn.y < Screen.height * 7 / 8;
    }
}
