/*
 * Start and Update have empty bodies, so this component does nothing at runtime.
 */
using UnityEngine;

[System.Serializable]
public class OnActive : MonoBehaviour
{
    
    public virtual void Start ()
    {
    
    }
    
    public virtual void Update ()
    {
    
    }
    
}
