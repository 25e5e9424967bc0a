/*
 * Has only empty Start and Update hooks, so it does nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UVWater : MonoBehaviour
{
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
}
