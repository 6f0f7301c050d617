/*
 * Double-or-nothing gamble on a spin's winnings. A win outside auto-spin mode raises the button
 * and starts its label blinking between the win and lose colours every 0.1 s. A click stops the
 * blink, picks the result with a 50% random draw and shows it in the label colour. A win doubles
 * the sum and credits the difference, while a loss takes the current sum back and raises
 * OnDoubleLoseEvent; the win label then counts to the new sum, and its finish callback either
 * re-arms the button or resets it.
 */
using System;
using UnityEngine;
using TMPro;

public class WinDoubleManager : UISprite
{	
	#region static events

	public delegate void Event ();
	public static event Event OnDoubleLoseEvent;
	#endregion

	BoxCollider _collider;
	UILabel label_duoble;

	TweenValue tween_value;
	TweenColor tween_color;

	int clk = 0;

	bool game = false;
	bool game_over = false;
	float time = 0;

	public UILabel label_win_coins;
	float win_sum = 0;
	float prev_sum = 0;
	bool win = false;

	Vector3 startPosition;

	Color default_color = Color.white;
	Color win_color = Color.white;
	Color loose_color = Color.black;

    public UILabel multipleLabel;

	float blink_time = 0.1f;
	bool blink_value = true;

	protected override void Awake ()
	{
		base.Awake ();

        // The guard keeps event hookup and collider setup out of calls made outside play mode.
        if (!Application.isPlaying)
            return;

		// add listeners
        Player.onBoostChanged += OnBoostCounterChange;
		UISlotController.OnSpinEvent += OnSpinEvent;
		UISlotController.OnWinEvent += OnWinEvent;

        _collider = GetComponent<BoxCollider>();
        label_duoble = GetComponentInChildren<UILabel>();

        if (World.player.get_boost_counter() > 0)
        {
            // For example, a counter of 3 shows "X3".
            this.multipleLabel.text = "X" + World.player.get_boost_counter();
        }
	}

	void OnSpinEvent ()
	{
		reset ();
	}

	void OnWinEvent (UISlotController.WinInfo winInfo)
	{
		if (label_win_coins != null) {
			label_win_coins.text = string.Format ("{0:0.##}", winInfo.coins);
		}

        if (winInfo.coins > 0 && !winInfo.auto_spin_mode)
        {
            play(winInfo.coins);
        }
	}

    void OnBoostCounterChange()
    {
        if (World.player.get_boost_counter() > 0)
        {
            this.multipleLabel.text = "X" + World.player.get_boost_counter();

            this.reset();
        }
        else
        {
            // When the counter reaches zero the label grows fourfold and fades to 0.2 over 1.2 s.
            // EndAnimOnBoostCounterChange then clears the label and restores its scale and alpha.
            var tween_scale = TweenScale.Begin(multipleLabel.gameObject, 1.2f, multipleLabel.transform.localScale * 4f);
            tween_scale.eventReceiver = gameObject;
            tween_scale.callWhenFinished = "EndAnimOnBoostCounterChange";

            var tween_alpha = TweenAlpha.Begin(multipleLabel.gameObject, 1.2f, 0.2f);
            tween_alpha.delay = 0.5f;
        }
    }

    void EndAnimOnBoostCounterChange()
    {
        Destroy(multipleLabel.GetComponent<TweenAlpha>());
        Destroy(multipleLabel.GetComponent<TweenScale>());

        multipleLabel.text = string.Empty;
        multipleLabel.transform.localScale = Vector3.one;
        multipleLabel.alpha = 1f;
    }

	// Use this for initialization
	protected override void OnStart ()
	{
		base.OnStart ();
		
        if (!Application.isPlaying)
            return;

		_collider.enabled = false;
		startPosition = this.transform.localPosition;
	}

	#region public methods

	public void play (float _win_sum)
	{
		game_over = false;
		// prev_sum tracks what has already been credited during this gamble, so each round credits
		// only the change.
		prev_sum = win_sum = _win_sum;
		clk = 0;
		if (tween_color != null)
			Destroy (tween_color);
		_collider.enabled = true;
		start_blink_color ();

		game = true;

		// The button slides up 61 units from its start position; reset and forse_reset slide it
		// back.
		TweenPosition.Begin (this.gameObject, 0.2f, startPosition + new Vector3 (0, 61f));
	}

	void start_blink_color ()
	{
		// Gives the blink a random starting phase.
		blink_value = UnityEngine.Random.Range (0, 2) == 1 ? true : false;
		set_double_color ();
	}

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (!Application.isPlaying)
            return;

		if (game) {
			time += Time.deltaTime;
			if (time >= blink_time) {
				time = 0;
				blink_value = !blink_value;
				set_double_color ();
			}
		}
    }

	void OnClick ()
	{
		clk++;

		stop ();

		// Range(0, 100) returns 0 to 99, so values 0 to 49 win, an even chance.
		win = UnityEngine.Random.Range (0, 100) < 50;
		blink_value = win;
		set_double_color ();
		// calc_result reads the outcome back from the label colour set just above, so
		// set_double_color must run first.
		calc_result ();
	}

	void calc_result ()
	{
		bool win = label_duoble.color == win_color ? true : false;
		if (win) {
			sart_won ();
		} else {
			sart_loose ();
		}
	}

	void set_double_color ()
	{
		label_duoble.color = blink_value ? win_color : loose_color;
	}

	void sart_won ()
	{
		// For example, a win of 10 becomes 20 and the player is credited 10; a second win makes it
		// 40 and credits 20.
		win_sum *= 2;
		World.player.update_monets (win_sum - prev_sum);
		animate_sum ();

		prev_sum = win_sum;//save state

		SoundManager.PlayFX ("double_win");
	}

	void sart_loose ()
	{
		game_over = true;
		win_sum = 0;
		// After one round won from 10 to 20, a loss sets the sum to 0 and calls
		// update_monets(-20).
		World.player.update_monets (win_sum - prev_sum);
		animate_sum ();

		prev_sum = win_sum;//save state

		SoundManager.PlayFX ("double_loose");

		//if event is assigned, invoke
		if (OnDoubleLoseEvent != null)
			OnDoubleLoseEvent ();
	}

	void animate_sum ()
	{
		// NGUI calls set_win_text by name on each step with the interpolated value, then calls
		// on_end_set_win_text.
		tween_value = TweenValue.Begin (gameObject, 0.5f, win_sum);
		tween_value.from = prev_sum;
		tween_value.target = transform;
		tween_value.eventReceiver = gameObject;
		tween_value.customFunction = "set_win_text";
		tween_value.callWhenFinished = "on_end_set_win_text";
	}

	void set_win_text (float value)
	{
		label_win_coins.text = string.Format ("{0:0.##}", value);
	}

	void on_end_set_win_text ()
	{
		// clk counts clicks, so at most four gambles run. After the fourth click clk is 4 and the
		// gamble resets even on a win, so 10 can double to at most 160.
		if (blink_value && clk <= 3) {
			if (!game_over) {
				_collider.enabled = true;
				game = true;
			}
		} else {
			reset ();
		}
	}

	void stop ()
	{
		game = false;
		_collider.enabled = false;
	}

	/// <summary>
	/// Works like reset but snaps the label colour instead of tweening it, and leaves tween_color
	/// untouched.
	/// </summary>
	public void forse_reset ()
	{
		game_over = true;
		TweenPosition.Begin (this.gameObject, 0.2f, startPosition);
		stop ();
		label_duoble.color = default_color;
		clk = 0;
	}

	public void reset ()
	{
		game_over = true;
		TweenPosition.Begin (this.gameObject, 0.2f, startPosition);
		stop ();
		// The colour tween is kept in tween_color so that play can destroy it if a new gamble
		// starts before it ends.
		tween_color = TweenColor.Begin (label_duoble.gameObject, 0.5f, default_color);
		clk = 0;
	}
	#endregion

	void OnDestroy ()
	{
        Player.onBoostChanged -= OnBoostCounterChange;
		UISlotController.OnSpinEvent -= OnSpinEvent;
		UISlotController.OnWinEvent -= OnWinEvent;
	}
}
