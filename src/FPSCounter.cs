/*
 * Counts frames and, once per updateInterval of real time, writes the average frame rate to the
 * label with two decimals.
 */
using UnityEngine;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class FPSCounter : MonoBehaviour {

    public UILabel label;
    public float updateInterval = 0.5f;
    private double lastInterval;
    private int frames;
    private float fps;
	
	void Start () {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	void Update () {
		
    	++frames;
    	float timeNow = Time.realtimeSinceStartup;
    	if (timeNow > lastInterval + updateInterval)
    	{
        	// Example: 30 frames in 0.5 seconds gives 60, shown as "60.00".
        	fps = frames / (timeNow - (float)lastInterval);
        	frames = 0;
        	lastInterval = timeNow;
			label.text = fps.ToString("f2");
    	}
	}
}
