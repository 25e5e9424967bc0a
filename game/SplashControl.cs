/*
 * Plays a splash effect wherever the object named "Puck" enters this trigger. Start clones the
 * prefab and speeds up its animation, and each puck entry plays a sound, moves the clone there and
 * restarts the animation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SplashControl : MonoBehaviour
{

	public GameObject splash;
	private SoundManager soundMGR;
	
	public virtual void Start()
	{
		// The field now holds the spawned clone, so later moves and plays act on the clone rather
		// than on the prefab.
		splash = UnityEngine.Object.Instantiate(splash, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as GameObject;
		splash.animation["Take 001"].speed = 1.5f;
		soundMGR = GameObject.FindGameObjectWithTag("SoundMGR").GetComponent(typeof(SoundManager)) as SoundManager;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.name == "Puck")
		{
			soundMGR.Play("splash");
			splash.transform.position = other.transform.position;
			// Stopping first makes Play start the take from the beginning, even if an earlier
			// splash is still running.
			splash.animation.Stop();
			splash.animation.Play("Take 001");
		}
		else
		{
			Debug.Log("Uh oh");
		}
	}
	
}
