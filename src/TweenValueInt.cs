/*
 * Tweens an int from one value to another; each step sends functionName with the rounded value to
 * target.
 */
using UnityEngine;

public class TweenValueInt : UITweener
{
	public int from;
	public int to;
	public Transform target;
	public string functionName;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (target != null && !string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, Mathf.RoundToInt(from + (to - from) * factor));
	}

	public static TweenValueInt Begin(GameObject go, float duration, int from, int to)
	{
		TweenValueInt comp = UITweener.Begin<TweenValueInt>(go, duration);
		comp.from = from;
		comp.to = to;
		return comp;
	}
}
