/*
 * Scene singleton that maps each ETweenType to an animation curve set in the inspector. get_curve
 * returns the first matching curve, or null if none matches, and needs Awake to have run first.
 */
using UnityEngine;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class SlotTweenManager : MonoBehaviour {
	
	private static SlotTweenManager instance;
	
	public SlotTweenerType[] tweeners;
	
	void Awake () {
		instance = this;
	}
	
	public static AnimationCurve get_curve(ETweenType type) {
		for (int i = 0; i<instance.tweeners.Length; i++)
		{
			if (instance.tweeners[i].type == type)
			{
				return instance.tweeners[i].curve;
			}
		}
		return null;
	}
    
}
