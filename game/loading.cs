/*
 * Draws a square loading texture that spins around a pivot. Start loads the texture from Resources
 * under "Menus/" and computes its on-screen rect. Each OnGUI call rotates the GUI around the
 * pivot, draws the texture, and advances the angle.
 */
using System;
using UnityEngine;

[System.Serializable]
public class loading : MonoBehaviour
{
	
	private Texture2D loadTexture;
	public string textureName;
	public float pivotX;
	public float pivotY;
	public float size;
	private string basePath;
	private float width;
	private float height;
	private float X;
	private float Y;
	private float W;
	private float H;
	private float rotAngle;
	private Vector2 pivotPoint;
	
	public loading()
	{
		pivotX = 0.5f;
		pivotY = 0.5f;
		size = 0.33f;
		basePath = "Menus/";
	}
	
	public virtual void Start()
	{
		loadTexture = (Resources.Load(basePath + textureName) as Texture2D);
		width = Screen.width;
		height = Screen.height;
		X = pivotX * width - 0.5f * (size * width);
		// Both the offset and the height are based on screen width, which keeps the image square.
		// At 1280x720 with the defaults, W = H = 422.4, X = 428.8 and Y = 148.8.
		Y = pivotY * height - 0.5f * (size * width);
		W = size * width;
		H = W;
		pivotPoint = new Vector2(width * pivotX, height * pivotY);
	}
	
	public virtual void OnGUI()
	{
		GUI.depth = 0;
		
		// The angle wraps after ten full turns so it stays small. It grows by 2 degrees per OnGUI
		// call, so the spin speed follows the call rate rather than elapsed time.
		if (rotAngle > 3600)
		{
			rotAngle = 0;
		}
		GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
		GUI.DrawTexture(new Rect(X, Y, W, H), loadTexture, ScaleMode.StretchToFill, true, 0);
		rotAngle += 2;
	}
	
}
