/*
 * Destroys its own object at start whenever more than one NetInfo-tagged object exists.
 */
using UnityEngine;

[System.Serializable]
public class SelfDestruct : MonoBehaviour
{
  public virtual void Start()
  {
    if (((GameObject.FindGameObjectsWithTag("NetInfo")).Length > 1))
      {
        UnityEngine.Object.Destroy(gameObject);
      }
  }
  
  public virtual void Update()
  {
  }
}
