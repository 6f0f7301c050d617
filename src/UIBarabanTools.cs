/*
 * Static helpers that lay out a reel (UIBaraban) and its sprites along one axis. CalcProperties
 * builds a visible rectangle centered on the reel and places the start and finish coordinates half
 * a step beyond the visible edges. GenerateSprite stacks sprites from the finish coordinate, one
 * step apart. CheckSpritePosition wraps a sprite that has passed the finish back to the start and
 * keeps its overshoot. Both depend on CalcProperties having run for the current size and
 * direction, and the step is the visible size divided by sprite_count, which needs a nonzero count
 * to be finite.
 */
using UnityEngine;

public class UIBarabanTools
{
  public static UIBarabanSprite GenerateSprite(UIBaraban baraban, MarkInfo markInfo, int idx) {
		// --- make gameobject with sprite
		GameObject o = new GameObject("BarabanSprite");
		o.transform.parent = baraban.transform;
		o.transform.localScale = Vector3.one;
		o.transform.localPosition = Vector3.zero;

		UIBarabanSprite sprite = o.AddComponent<UIBarabanSprite>();
		sprite.markInfo = markInfo;
		sprite.atlas = markInfo.spriteAtlas;
		sprite.spriteName = markInfo.spriteName;
		sprite.MakePixelPerfect();

		// -- set position
		Vector3 pos = Vector3.zero;

		float dy = 0;
		float dx = 0;

		switch(baraban.rotateDirection) {
			case ERotateDirection.Down:
				// For Down, sprites stack upward from the finish line: with a visible height of
				// 300 and 3 sprites, dy is 100 and finish y is -200, so indexes 0 to 3 land at
				// -200, -100, 0 and 100.
				dy = baraban.visible_size.y / baraban.sprite_count;
				pos.y = baraban.finish_position.y + dy * idx;
				break;

			case ERotateDirection.Up:
				dy = baraban.visible_size.y / baraban.sprite_count;
				// Up mirrors Down, with sprites stacked downward from a finish line that lies
				// above the visible area.
				pos.y = baraban.finish_position.y - dy * idx;
				break;

			case ERotateDirection.Left:
				// The horizontal cases use the same layout along x, with the visible width in
				// place of the height.
				dx = baraban.visible_size.x / baraban.sprite_count;
				pos.x = baraban.finish_position.x + dx * idx;
				break;

			case ERotateDirection.Right:
				dx = baraban.visible_size.x / baraban.sprite_count;
				pos.x = baraban.finish_position.x - dx * idx;
				break;
		}

		// Only the coordinate on the rotation axis is set; the other one stays at zero, the reel's
		// local center.
		o.transform.localPosition = pos;

		return sprite;
	}

 	public static void CalcProperties(UIBaraban baraban)
	{
		// -- visible rect
		Rect visible_rect = new Rect();
		// The rectangle is centered on the reel's local origin, so a size of 170 by 300 gives x
		// from -85 to 85 and y from -150 to 150.
		visible_rect.xMin = -baraban.visible_size.x * 0.5f;
		visible_rect.yMin = -baraban.visible_size.y * 0.5f;
		visible_rect.xMax = baraban.visible_size.x * 0.5f;
		visible_rect.yMax = baraban.visible_size.y * 0.5f;
		baraban.visible_rect = visible_rect;

		// -- positions bounds
		float dy = 0;
		float dx = 0;
		switch(baraban.rotateDirection) {
			case ERotateDirection.Down:
				dy = baraban.visible_size.y / baraban.sprite_count;
				// Start and finish lie half a step outside the view, so a sprite at either one is
				// fully hidden; the distance between them is the visible size plus one step.
				baraban.start_position.y = baraban.visible_size.y * 0.5f + dy * 0.5f;
				baraban.finish_position.y = -baraban.visible_size.y * 0.5f - dy * 0.5f;
				break;

			case ERotateDirection.Up:
				dy = baraban.visible_size.y / baraban.sprite_count;
				baraban.start_position.y = -baraban.visible_size.y * 0.5f - dy * 0.5f;
				baraban.finish_position.y = baraban.visible_size.y * 0.5f + dy * 0.5f;
				break;

			case ERotateDirection.Left:
				dx = baraban.visible_size.x / baraban.sprite_count;
				baraban.start_position.x = baraban.visible_size.x * 0.5f + dx * 0.5f;
				baraban.finish_position.x = -baraban.visible_size.x * 0.5f - dx *0.5f;
				break;

			case ERotateDirection.Right:
				dx = baraban.visible_size.x / baraban.sprite_count;
				baraban.start_position.x = -baraban.visible_size.x * 0.5f - dx * 0.5f;
				baraban.finish_position.x = baraban.visible_size.x * 0.5f + dx * 0.5f;
				break;
		}
	}

	public static Rect GetVisibleCoeffs(UIBaraban baraban, Transform trans)
	{
		Rect baraban_coeffs = new Rect(0f, 0f, 0f, 0f);

		if(baraban == null || trans == null) {
			return baraban_coeffs;
		}

		// Coefficients are computed only for Down; for any other direction the zero rectangle is
		// returned.
		switch(baraban.rotateDirection) {
			case ERotateDirection.Down:
			{
				// localScale.y is treated as the sprite height, and each coefficient is the
				// fraction of that height outside the view: a bottom of -170, a height of 40 and a
				// yMin of -150 give a yMin coefficient of 0.5.
				float bottom = trans.localPosition.y - trans.localScale.y * 0.5f;
				float top = trans.localPosition.y + trans.localScale.y * 0.5f;
				if(bottom <= baraban.visible_rect.yMin)
					baraban_coeffs.yMin = (baraban.visible_rect.yMin - bottom) / trans.localScale.y;
				if(top >= baraban.visible_rect.yMax)
					baraban_coeffs.yMax = (top - baraban.visible_rect.yMax) / trans.localScale.y;
				Debug.LogWarning(baraban_coeffs.yMin);
				break;
			}
		}

		return baraban_coeffs;
	}

	public static UIBaraban GenerateBaraban(BarabanInfo bi, UISlotController parent, System.Collections.Generic.List<MarkInfo> initMarks)
	{
		// -- make gameobject with properties
		GameObject o = new GameObject("Baraban" + bi.id);
		o.transform.parent = parent.transform;
		o.transform.localScale = Vector3.one;
		o.transform.localPosition = bi.pos;

		UIBaraban baraban = o.AddComponent<UIBaraban>();
		baraban.id = bi.id;
		baraban.rotateDirection = bi.rotate_direction;
		baraban.sprite_count = bi.marks_on_screen;
		// The width is fixed at 170 units, and the height comes from the view size of the
		// singleton controller's UIPanel, not from the parent passed in.
		baraban.visible_size = new Vector2(170, UISlotController.instance.GetComponent<UIPanel>().GetViewSize().y);

		// -- generate
		baraban.Generate(initMarks);

		return baraban;
	}

	public static bool CheckSpritePosition(UIBarabanSprite sprite, UIBaraban baraban)
	{
		bool restart_sprite = false;

		switch(baraban.rotateDirection) {
			case ERotateDirection.Down:
				if(sprite.transform.localPosition.y <= baraban.finish_position.y) {
					// The overshoot past the finish is carried over to the start, so a sprite at
					// -210, with finish -200 and start 200, moves to 190 and the spacing between
					// sprites is kept.
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					restart_sprite = true;
				}
				break;

			case ERotateDirection.Up:
				if(sprite.transform.localPosition.y >= baraban.finish_position.y) {
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					restart_sprite = true;
				}
				break;

			case ERotateDirection.Left:
				if(sprite.transform.localPosition.x <= baraban.finish_position.x) {
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					restart_sprite = true;
				}
				break;

			case ERotateDirection.Right:
				if(sprite.transform.localPosition.x >= baraban.finish_position.x) {
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					restart_sprite = true;
				}
				break;
		}

		return restart_sprite;
	}
}
