/*
 * Scales an object to the given scale times a SlotTweenManager curve, advancing by real time, like
 * TweenMark. Once the curve's last key time has passed it removes itself and sends functionName to
 * eventReciever.
 */
using UnityEngine;

public class SlotTweenScale : IgnoreTimeScale
{
	public GameObject eventReciever;
	public string functionName;

	float startTime;
	float playTime;
	AnimationCurve curve;
	Vector3 m_scale = Vector3.one;

	void Update()
	{
		startTime += UpdateRealTimeDelta();

		transform.localScale = m_scale * curve.Evaluate(startTime);

		if (startTime >= playTime)
		{
			Destroy(this);
			if (eventReciever != null)
				eventReciever.SendMessage(functionName);
		}
	}

	public static SlotTweenScale Begin(GameObject go, ETweenType type, Vector3 scale)
	{
		var tween = go.AddComponent<SlotTweenScale>();

		tween.curve = SlotTweenManager.get_curve(type);
		tween.m_scale = scale;
		tween.playTime = tween.curve[tween.curve.length - 1].time;

		return tween;
	}
}
