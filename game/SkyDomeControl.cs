/*
 * Spins the object about its local up axis at speed degrees per second, defaulting to one.
 */
using UnityEngine;

[System.Serializable]
public class SkyDomeControl : MonoBehaviour
{
  public float speed;
  
  public SkyDomeControl()
  {
    speed = 1;
  }
  
  public virtual void Update()
  {
    transform.Rotate(Vector3.up, (speed * Time.deltaTime));
  }
}
