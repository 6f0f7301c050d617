/*
 * A mark on a reel. AnimateExtra plays the mark's animation, when it has one with a loaded atlas,
 * as a sprite of that atlas over the mark, pulsed by TweenMark and removed when the pulse ends;
 * other marks pulse themselves.
 */
using UnityEngine;

public class UIBarabanSprite : UISprite
{
	public MarkInfo markInfo;

	public void AnimateExtra()
	{
		if (markInfo == null || !markInfo.have_animation || markInfo.animationInfo.atlas == null)
		{
			TweenMark.Begin(gameObject, Vector3.one);
			return;
		}

		AnimationInfo animation = markInfo.animationInfo;
		GameObject go = new GameObject(animation.prefix + animation.sprite);
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0f, animation.dy, -1f);

		UISprite sprite = go.AddComponent<UISprite>();
		sprite.atlas = animation.atlas;
		sprite.spriteName = animation.prefix + animation.sprite;
		sprite.depth = depth + 1;
		sprite.MakePixelPerfect();

		AnimationCurve curve = SlotTweenManager.get_curve(ETweenType.elemet_win);
		TweenMark.Begin(go, Vector3.one);
		Destroy(go, curve[curve.length - 1].time);
	}
}
