/*
 * Tweens a float. Each step sends customFunction with the value to target, or, when started by
 * BeginUISlider, BeginUILabel or BeginUITextMeshPro, writes the value to that widget on target.
 * Begin starts from the value the previous tween on the object left.
 */
using UnityEngine;
using TMPro;

public class TweenValue : UITweener
{
	public float from;
	public float to;
	public Transform target;
	public string customFunction;

	float mValue;
	string mFormat;
	UISlider mSlider;
	UILabel mLabel;
	TextMeshPro mTextMeshPro;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		mValue = from + (to - from) * factor;

		if (mSlider != null)
			mSlider.value = mValue;
		if (mLabel != null)
			mLabel.text = string.Format(mFormat, mValue);
		if (mTextMeshPro != null)
			mTextMeshPro.text = string.Format(mFormat, mValue);
		if (target != null && !string.IsNullOrEmpty(customFunction))
			target.SendMessage(customFunction, mValue);
	}

	public static TweenValue Begin(GameObject go, float duration, float value)
	{
		TweenValue comp = UITweener.Begin<TweenValue>(go, duration);
		comp.from = comp.mValue;
		comp.to = value;
		comp.mSlider = null;
		comp.mLabel = null;
		comp.mTextMeshPro = null;
		return comp;
	}

	public static TweenValue BeginUISlider(GameObject go, Transform target, float duration, float from, float to)
	{
		TweenValue comp = Begin(go, duration, to);
		comp.from = from;
		comp.target = target;
		comp.mSlider = target.GetComponent<UISlider>();
		return comp;
	}

	public static TweenValue BeginUILabel(GameObject go, Transform target, float duration, float from, float to, string format)
	{
		TweenValue comp = Begin(go, duration, to);
		comp.from = from;
		comp.target = target;
		comp.mFormat = format;
		comp.mLabel = target.GetComponent<UILabel>();
		return comp;
	}

	public static TweenValue BeginUITextMeshPro(GameObject go, Transform target, float duration, float from, float to, string format)
	{
		TweenValue comp = Begin(go, duration, to);
		comp.from = from;
		comp.target = target;
		comp.mFormat = format;
		comp.mTextMeshPro = target.GetComponent<TextMeshPro>();
		return comp;
	}
}
