/*
 * Scrolls a water material's texture and plays the "idle" animation. Start zeroes the offset, and
 * each Update adds scrollVector scaled by frame time. GetNearestBone returns the child transform
 * named with "wavemotion" that lies closest to a point.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WaveControl : MonoBehaviour
{

	public Material waterMaterial;
	public Vector2 scrollVector;
	
	public WaveControl()
	{
		// Offset units per second; after 10 s the offset reaches (1, 0.7).
		scrollVector = new Vector2(0.1f, 0.07f);
	}
	
	public virtual void Start()
	{
		animation.Play("idle");
		waterMaterial.mainTextureOffset = waterMaterial.mainTextureOffset * 0;
	}
	
	public virtual void Update()
	{
		waterMaterial.mainTextureOffset += scrollVector * Time.deltaTime;
	}
	
	public virtual Transform GetNearestBone(Vector3 posn)
	{
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)this.gameObject.GetComponentsInChildren(typeof(Transform));
		
		{
			// The search starts from the first transform found. If no "wavemotion" bone is closer
			// than that one, it is returned even though its name may not match.
			Transform nearest = (Transform)(RuntimeServices.Coerce((list[0]), typeof(Transform)));
			System.Collections.IEnumerator bones = UnityRuntimeServices.GetEnumerator(list);
			while (bones.MoveNext())
			{
				Transform bone = (Transform)(RuntimeServices.Coerce(bones.Current, typeof(Transform)));
				{
					// The comparison is strict, so on equal distances the transform found earlier
					// is kept.
					if (bone.name.Contains("wavemotion") && !(Vector3.Distance(posn, bone.position) >= Vector3.Distance(posn, nearest.position)))
					{
						nearest = bone;
					}
				}
			}
			return nearest;
		}
	}
	
}
