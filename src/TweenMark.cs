/*
 * Scales an object to its base scale times the win curve from SlotTweenManager, advancing by the
 * base class's real-time delta. It removes itself once the curve's last key time has passed.
 */
using UnityEngine;

public class TweenMark : IgnoreTimeScale
{
	float startTime;
	float playTime;
	AnimationCurve curve;
	private Vector3 m_scale = Vector3.one;

	void Update ()
	{
		startTime += UpdateRealTimeDelta ();

		transform.localScale = m_scale * curve.Evaluate (startTime);

		if (startTime >= playTime) {
			Destroy (this);
		}
	}
    

	#region static methods
    public static TweenMark Begin(GameObject go, Vector3 scale)
    {
        var tween = go.AddComponent<TweenMark>();

        tween.curve = SlotTweenManager.get_curve(ETweenType.elemet_win);
        tween.m_scale = scale;
        // Play time is the largest key time; an empty curve leaves it at 0, so the component is
        // destroyed on its first update.
        foreach (var item in tween.curve.keys)
        {
            if (item.time > tween.playTime)
                tween.playTime = item.time;
        }

        return tween;
    }
	#endregion

}
