/*
 * Keeps this object on the surface directly below the Puck each frame, narrowing its width as the
 * drop grows, and hides it when nothing lies beneath.
 */
using UnityEngine;

[System.Serializable]
public class ShadowFollow : MonoBehaviour
{
  private GameObject following;
  
  public virtual void Start()
  {
    // Looked up once; Update dereferences it every frame, so a Puck must exist at start.
    following = GameObject.Find("Puck");
  }
  
  public virtual void Update()
  {
    // Pressing B pauses the editor for inspection.
    if (Input.GetKeyDown(KeyCode.B))
      {
        Debug.Break();
      }
    RaycastHit raycastHit = new RaycastHit();
    if (Physics.Raycast(following.transform.position, -Vector3.up, out raycastHit))
      {
        transform.position = raycastHit.point;
        // Bands by height: 0.05 gives width 0.03, 0.5 gives 0.04, 3 gives 0.03, 10 gives 0.02.
        if ((raycastHit.distance < 0.1f))
          {
            transform.localScale = new Vector3(0.03f, 1, 0.03f);
          }
        else
          {
            if ((raycastHit.distance < 1))
              {
                transform.localScale = new Vector3(0.04f, 1, 0.04f);
              }
            else
              {
                if ((raycastHit.distance < 5))
                  {
                    transform.localScale = new Vector3(0.03f, 1, 0.03f);
                  }
                else
                  {
                    transform.localScale = new Vector3(0.02f, 1, 0.02f);
                  }
              }
          }
      }
    else
      {
        // Zero scale hides the shadow when the ray hits nothing.
        transform.localScale = Vector3.zero;
      }
  }
}
