/*
 * Caches this object's Light in Awake so callers can set its intensity directly.
 */
using UnityEngine;

public class LightsOnWheel : MonoBehaviour {
   
    Light myLight;
    
    void Awake()
    {
        myLight = GetComponent<Light>();
    }
    
    public void SetLightAmount(float value)
    {
        myLight.intensity = value;
    }
    
}
