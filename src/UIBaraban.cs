/*
 * A reel: sprite_count visible rows plus one hidden sprite at the finish side. Row r sits r + 1
 * sprite steps from finish_position towards start_position (row 0 is the bottom row of a Down
 * reel). While turning, Update moves the sprites towards the finish, wraps them to the start and
 * gives each wrapped sprite the strip's next mark. After its turn time (longer for later reels,
 * plus PrologRotation, shorter at a higher SPEED setting) the reel lands: the sprites return to
 * their rows with the result marks and OnBarababanStop is raised. Stop cuts the turn short: the
 * reel lands in its next frame, after the stop click's handlers have run.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBaraban : MonoBehaviour
{
	public delegate void Event(UIBaraban baraban);
	public static event Event OnBarababanStop = null;

	const float TURN_TIME = 1f;
	const float TURN_TIME_STEP = 0.3f;
	const float SPRITES_PER_SECOND = 15f;

	public int id;
	public ERotateDirection rotateDirection;
	public int sprite_count;
	public Vector2 visible_size;
	public Rect visible_rect;
	public Vector3 start_position;
	public Vector3 finish_position;

	private List<UIBarabanSprite> sprites = new List<UIBarabanSprite>();
	private List<MarkInfo> strip = new List<MarkInfo>();
	private List<MarkInfo> result = new List<MarkInfo>();
	private int strip_index;
	private float turn_time;
	private float speed = 1f;
	private bool turning;

	public static void SetSpeed(float speed)
	{
		PlayerPrefs.SetFloat("SPEED", speed);
	}

	public void Generate(List<MarkInfo> initMarks)
	{
		UIBarabanTools.CalcProperties(this);
		for (int i = 0; i < initMarks.Count; i++)
		{
			sprites.Add(UIBarabanTools.GenerateSprite(this, initMarks[i], i));
		}
		result = initMarks.GetRange(1, initMarks.Count - 1);
	}

	internal void Spin(List<MarkInfo> strip, List<MarkInfo> result, float speed)
	{
		this.strip = strip;
		this.result = result;
		this.speed = speed;
		turn_time = (TURN_TIME + TURN_TIME_STEP * id) * (1f - 0.5f * PlayerPrefs.GetFloat("SPEED", 0.5f));
		turning = true;
	}

	public void PrologRotation(float time)
	{
		turn_time += time;
	}

	internal void Stop()
	{
		turn_time = 0f;
	}

	void Update()
	{
		if (!turning)
			return;

		turn_time -= Time.deltaTime;
		if (turn_time <= 0f)
		{
			// The reels land in their order, so the last one's stop ends the spin.
			if (id == 0 || !UISlotController.instance.barabans[id - 1].turning)
				Land();
			return;
		}

		Vector3 step = (finish_position - start_position) * (SPRITES_PER_SECOND * speed * Time.deltaTime / (sprite_count + 1));
		foreach (UIBarabanSprite sprite in sprites)
		{
			sprite.transform.localPosition += step;
			if (UIBarabanTools.CheckSpritePosition(sprite, this))
			{
				SetMark(sprite, strip[strip_index]);
				strip_index = (strip_index + 1) % strip.Count;
			}
		}
	}

	void Land()
	{
		turning = false;
		for (int i = 0; i < sprites.Count; i++)
		{
			sprites[i].transform.localPosition = GetRowPosition(i - 1);
			if (i > 0)
				SetMark(sprites[i], result[i - 1]);
		}

		if (OnBarababanStop != null)
			OnBarababanStop(this);
	}

	void SetMark(UIBarabanSprite sprite, MarkInfo mark)
	{
		sprite.markInfo = mark;
		sprite.atlas = mark.spriteAtlas;
		sprite.spriteName = mark.spriteName;
	}

	Vector3 GetRowPosition(int row)
	{
		return finish_position + (start_position - finish_position) * ((row + 1f) / (sprite_count + 1));
	}

	public List<MarkInfo> GetMarksResult()
	{
		return result;
	}

	public List<UIBarabanSprite> GetSpritesResult()
	{
		return sprites.GetRange(1, sprites.Count - 1);
	}

	public Vector3 GetSpritePosition(int row)
	{
		return transform.TransformPoint(GetRowPosition(row));
	}

	public void AnimateSprite(int row)
	{
		TweenMark.Begin(sprites[row + 1].gameObject, Vector3.one);
	}
}
