/*
 * Pairs a tween type with its curve; serializable so Unity stores it.
 */
using System;
using UnityEngine;

[Serializable]
public class SlotTweenerType
{
	public ETweenType type;
	public AnimationCurve curve;
}
