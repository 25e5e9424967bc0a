/*
 * Loads the scene at the shared static level index additively, once, on the first frame after
 * Start has freed unused assets.
 */
using UnityEngine;

[System.Serializable]
public class Redirect : MonoBehaviour
{
  [System.NonSerialized]
  public static int level;
  public bool shift;
  
  public virtual void Start()
  {
    Debug.Log("Attempting to redirect....");
    Resources.UnloadUnusedAssets();
  }
  
  public virtual void Update()
  {
    if (! shift) 
      {
        // Set before loading so the additive load runs on the first Update only, not every frame.
        shift = true;
        NetworkInfo networkInfo =(NetworkInfo) (((GameObject.Find("NetworkInfo")).GetComponent(typeof(NetworkInfo))));
        Application.LoadLevelAdditive(level);	
      }
  }
}
