// Stands in for NGUI: tweeners, IgnoreTimeScale and ActiveAnimation. Tweens advance by Time.deltaTime in their Update.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public enum Style { Once, Loop, PingPong }

	public float duration = 1f;
	public float delay;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mTime;

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished = new List<EventDelegate> { new EventDelegate(del) };
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Gets or adds T on go and restarts it from the beginning (its delay included), without the last run's receiver.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mTime = 0f;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	void Update()
	{
		// Uses scaled game time only, while NGUI tweens ignore Time.timeScale by default and
		// advance on real time.
		mTime += Time.deltaTime;
		if (mTime < delay)
			return;
		// A zero duration gives t = 1, so such a tween finishes at its first Update past the
		// delay, while NGUI's Begin applies a zero-duration tween at once.
		float t = duration > 0f ? (mTime - delay) / duration : 1f;
		if (style == Style.Once && t >= 1f)
		{
			Finish();
			return;
		}
		if (style == Style.Loop)
			t -= MathF.Floor(t);
		else if (style == Style.PingPong)
		{
			t %= 2f;
			if (t > 1f)
				t = 2f - t;
		}
		OnUpdate(Ease(t), false);
	}

	// Disabled first, so a finish callback may Begin this tween again.
	void Finish()
	{
		enabled = false;
		OnUpdate(1f, true);
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this);
	}

	float Ease(float t)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - MathF.Cos(t * MathF.PI * 0.5f);
			case Method.EaseOut: return MathF.Sin(t * MathF.PI * 0.5f);
			case Method.EaseInOut: return (1f - MathF.Cos(t * MathF.PI)) * 0.5f;
			default: return t;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from + (to - from) * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localEulerAngles = from + (to - from) * factor;
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localEulerAngles;
		comp.to = rot.eulerAngles;
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		// Only a UIWidget on the object is coloured here, while NGUI's TweenColor also colours
		// lights and renderer materials.
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		comp.from = widget != null ? widget.color : Color.white;
		comp.to = color;
		return comp;
	}
}

// Fades the UIRect (widget or panel) on its object, else the TextMeshPro on it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
				return rect.alpha;
			TextMeshPro tmp = GetComponent<TextMeshPro>();
			return tmp != null ? tmp.alpha : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			TextMeshPro tmp = GetComponent<TextMeshPro>();
			if (rect != null)
				rect.alpha = value;
			else if (tmp != null)
				tmp.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

public class IgnoreTimeScale : MonoBehaviour
{
	bool mStarted;
	float mRealTime;

	// Real seconds since the previous call (0 on the first call).
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mStarted ? MathF.Max(0f, now - mRealTime) : 0f;
		mStarted = true;
		mRealTime = now;
		return delta;
	}
}

// Nothing is animated: the animation counts as played in the frame after Play.
public class ActiveAnimation : MonoBehaviour
{
	public GameObject eventReceiver;
	public string callWhenFinished;
	int mFrame;

	/// <summary>
	/// playDirection is ignored, and nothing on anim is started.
	/// </summary>
	public static ActiveAnimation Play(Animation anim, AnimationOrTween.Direction playDirection)
	{
		ActiveAnimation comp = anim.gameObject.GetComponent<ActiveAnimation>();
		if (comp == null)
			comp = anim.gameObject.AddComponent<ActiveAnimation>();
		comp.mFrame = Time.frameCount;
		comp.enabled = true;
		return comp;
	}

	void Update()
	{
		if (Time.frameCount <= mFrame)
			return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this);
	}
}
