/*
 * Turns this emitter about y to follow the puck's horizontal wind, and on the object named "Heavy
 * Snow" scales the particle start speed with the wind's strength. Work is only done in frames
 * where the wind has changed.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleControl : MonoBehaviour
{
    private ParticleAnimator particles;

    private PuckControl puck;

    private float windX;

    private Vector3 maxRot = new Vector3(0, 75, 0);

    private float speed = 10;

    private Quaternion startRot;

    public virtual void Start()
    {
        particles =
            (ParticleAnimator) GetComponent(typeof(ParticleAnimator));
        puck =
            (PuckControl) GameObject.Find("Puck").GetComponent(typeof(PuckControl));
        startRot = transform.rotation;
    }

    public virtual void Update()
    {
        if(windX != puck.wind.x){
	        // Starting from the saved rotation keeps turns from piling up. A wind.x of 0.07 gives
	        // -45 degrees and a snow speed of 10 × 0.5 = 5.
	        transform.rotation = startRot;
			transform.Rotate(new Vector3(0,90*(-1 * puck.wind.x / 0.14f),0));

	        if(gameObject.name == "Heavy Snow"){
		        particleSystem.startSpeed = 	Mathf.Abs(speed * (puck.wind.x / 0.14f));
	        }
		}
	    windX = puck.wind.x;
    }
}
