/*
 * Runs a bonus prize wheel. openWheel computes the prizes, disables every BoxCollider on the
 * current screen and slides the wheel in, and endOpenWheel then enables the spin button. spinWheel
 * tweens the wheel's z rotation onto the middle of a randomly chosen segment. OnRotationFinish
 * reads the landed angle, credits that segment's prize and starts the particle and light effects.
 * closeWheel slides the wheel back to the position recorded in onPostFill, and endCloseWheel
 * unlocks the screen and resets the bonus timer; winAmounts is filled only by openWheel, so it
 * must come before any spin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Wheel : MonoBehaviour
{
	/// <summary>
	/// Publishes this component through the static instance; OnDestroy removes the fill handler
	/// added here.
	/// </summary>
	private void Awake()
	{
		Wheel.instance = this;
		base.GetComponent<UIWidget>().onPostFill += this.onPostFill;
	}

	/// <summary>
	/// Gives each live particle a random hue, then restarts itself every 0.2 s until stopGenarate
	/// is set.
	/// </summary>
	private IEnumerator genarateRandomColorParcticales()
	{
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[this.Particles.maxParticles];
		int numParticlesAlive = this.Particles.GetParticles(particles);
		for (int i = 0; i < numParticlesAlive; i++)
		{
			int hue = UnityEngine.Random.Range(0, 256);
			particles[i].startColor = Color.HSVToRGB(hue / 255f, 1f, 1f);
		}
		this.Particles.SetParticles(particles, numParticlesAlive);
		yield return new WaitForSeconds(0.2f);
		if (!this.stopGenarate)
		{
			base.StartCoroutine(this.genarateRandomColorParcticales());
		}
	}

	/// <summary>
	/// Records the wheel's local position on every geometry rebuild; closeWheel tweens back to it.
	/// </summary>
	private void onPostFill(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		this.startPos = base.transform.localPosition;
	}

	/// <summary>
	/// The tween's end value is startAngle plus eight full turns plus the offset, so only the
	/// offset decides where the wheel lands. For example, from startAngle 18 with BLUE1 chosen, the
	/// offset is 18 - 9 - 18 = -9, turn is 2871, and the end value 2889 reduces to 9°, inside the
	/// first segment.
	/// </summary>
	public void spinWheel()
	{
		this.winDescription.text = "YOU WON:";
		this.winLabel.text = "0";
		int turn = 2880 + this.getAngleWithChance(this.startAngle);
		float duration = turn / 360f;
		TweenValue tweenValue = TweenValue.Begin(base.gameObject, duration, this.startAngle + turn);
		tweenValue.method = UITweener.Method.EaseOut;
		tweenValue.target = base.transform;
		tweenValue.customFunction = "SetValue";
		tweenValue.eventReceiver = base.gameObject;
		tweenValue.SetOnFinished(delegate()
		{
			this.OnRotationFinish();
		});
		// The spin button stays off until endOpenWheel at the next open, so a second spin can't start
		// mid-rotation or while the win shows.
		this.spinButton.GetComponent<BoxCollider>().enabled = false;
		this.spinButton.SetState(UIButtonColor.State.Disabled, true);
		this.startAngle += turn;
	}

	/// <summary>
	/// Rolls 1-100 and maps each band of five to a segment. It returns the turn from startAngle to
	/// 9° below that segment's WheelWinAngle, the middle of its 18° span. The result is often
	/// negative, and spinWheel's added turns keep the rotation forward. For example, a roll of 42
	/// gives GOLD2 (162), so from 18 it returns 162 - 9 - 18 = 135.
	/// </summary>
	private int getAngleWithChance(int startAngle)
	{
		startAngle %= 360;
		Wheel.WheelWinAngle wheelWinAngle;
		int roll = UnityEngine.Random.Range(1, 101);
		if (roll <= (int)Wheel.Chance.BLUE1)
		{
			wheelWinAngle = Wheel.WheelWinAngle.BLUE1;
		}
		else if (roll <= (int)Wheel.Chance.PURPLE1)
		{
			wheelWinAngle = Wheel.WheelWinAngle.PURPLE1;
		}
		else if (roll <= (int)Wheel.Chance.GREEN1)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GREEN1;
		}
		else if (roll <= (int)Wheel.Chance.GOLD1)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GOLD1;
		}
		else if (roll <= (int)Wheel.Chance.RED1)
		{
			wheelWinAngle = Wheel.WheelWinAngle.RED1;
		}
		else if (roll <= (int)Wheel.Chance.BLUE2)
		{
			wheelWinAngle = Wheel.WheelWinAngle.BLUE2;
		}
		else if (roll <= (int)Wheel.Chance.PURPLE2)
		{
			wheelWinAngle = Wheel.WheelWinAngle.PURPLE2;
		}
		else if (roll <= (int)Wheel.Chance.GREEN2)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GREEN2;
		}
		else if (roll <= (int)Wheel.Chance.GOLD2)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GOLD2;
		}
		else if (roll <= (int)Wheel.Chance.RED2)
		{
			wheelWinAngle = Wheel.WheelWinAngle.RED2;
		}
		else if (roll <= (int)Wheel.Chance.BLUE3)
		{
			wheelWinAngle = Wheel.WheelWinAngle.BLUE3;
		}
		else if (roll <= (int)Wheel.Chance.PURPLE3)
		{
			wheelWinAngle = Wheel.WheelWinAngle.PURPLE3;
		}
		else if (roll <= (int)Wheel.Chance.GREEN3)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GREEN3;
		}
		else if (roll <= (int)Wheel.Chance.GOLD3)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GOLD3;
		}
		else if (roll <= (int)Wheel.Chance.RED3)
		{
			wheelWinAngle = Wheel.WheelWinAngle.RED3;
		}
		else if (roll <= (int)Wheel.Chance.BLUE4)
		{
			wheelWinAngle = Wheel.WheelWinAngle.BLUE4;
		}
		else if (roll <= (int)Wheel.Chance.PURPLE4)
		{
			wheelWinAngle = Wheel.WheelWinAngle.PURPLE4;
		}
		else if (roll <= (int)Wheel.Chance.GREEN4)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GREEN4;
		}
		else if (roll <= (int)Wheel.Chance.GOLD4)
		{
			wheelWinAngle = Wheel.WheelWinAngle.GOLD4;
		}
		else
		{
			wheelWinAngle = Wheel.WheelWinAngle.RED4;
		}
		print(wheelWinAngle.ToString());
		return (int)(wheelWinAngle - 9 - startAngle);
	}

	private void SetValue(float val)
	{
		this.spiningWheel.transform.localEulerAngles = new Vector3(0f, 0f, val);
	}

	/// <summary>
	/// Unity reports the landed angle in 0-360, and each 18° band selects one winAmounts entry: 9°
	/// gives index 0, and 351° falls to the last branch, index 19.
	/// </summary>
	private void OnRotationFinish()
	{
		this.spinButton.GetComponent<BoxCollider>().enabled = false;
		this.spinButton.SetState(UIButtonColor.State.Disabled, true);
		int prize = 0;
		if (this.spiningWheel.transform.localEulerAngles.z < (int)Wheel.WheelWinAngle.BLUE1)
		{
			prize = this.winAmounts[0];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.PURPLE1)
		{
			prize = this.winAmounts[1];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GREEN1)
		{
			prize = this.winAmounts[2];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GOLD1)
		{
			prize = this.winAmounts[3];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.RED1)
		{
			prize = this.winAmounts[4];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.BLUE2)
		{
			prize = this.winAmounts[5];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.PURPLE2)
		{
			prize = this.winAmounts[6];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GREEN2)
		{
			prize = this.winAmounts[7];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GOLD2)
		{
			prize = this.winAmounts[8];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.RED2)
		{
			prize = this.winAmounts[9];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.BLUE3)
		{
			prize = this.winAmounts[10];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.PURPLE3)
		{
			prize = this.winAmounts[11];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GREEN3)
		{
			prize = this.winAmounts[12];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GOLD3)
		{
			prize = this.winAmounts[13];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.RED3)
		{
			prize = this.winAmounts[14];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.BLUE4)
		{
			prize = this.winAmounts[15];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.PURPLE4)
		{
			prize = this.winAmounts[16];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GREEN4)
		{
			prize = this.winAmounts[17];
		}
		else if (this.spiningWheel.transform.localEulerAngles.z <= (int)Wheel.WheelWinAngle.GOLD4)
		{
			prize = this.winAmounts[18];
		}
		else
		{
			prize = this.winAmounts[19];
		}
		// Doubles the prize when get_if_double_bonuses_expire returns false, the same rule
		// initLabels applies, so the credit matches the label.
		prize = ((!World.player.get_if_double_bonuses_expire()) ? (prize * 2) : prize);
		World.player.update_monets(prize);
		SoundManager.PlayFX("sfx_alchemy_game_over");
		this.winLabel.text = prize.ToString();
		// Clears the flag a previous close set; otherwise the colour coroutine would stop after
		// one pass.
		this.stopGenarate = false;
		this.Particles.gameObject.SetActive(true);
		base.StartCoroutine(this.genarateRandomColorParcticales());
		// Replaces the slow fade from openWheel with a 0.01 s ping-pong, so the lights flash
		// rapidly until closeWheel removes it.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.lights.gameObject, 0.01f, 0f);
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		tweenAlpha.method = UITweener.Method.EaseInOut;
		tweenAlpha.style = UITweener.Style.PingPong;
		base.StartCoroutine(this.closeWheel());
	}

	/// <summary>
	/// Disables every BoxCollider among all descendants of trans, recursing depth-first.
	/// </summary>
	private void LockAllButtons(Transform trans)
	{
		foreach (Transform child in trans)
		{
			if (child.GetComponent<BoxCollider>())
			{
				child.GetComponent<BoxCollider>().enabled = false;
			}
			if (child.childCount > 0)
			{
				this.LockAllButtons(child);
			}
		}
	}

	/// <summary>
	/// Enables every BoxCollider below trans, whatever its state before the lock.
	/// </summary>
	private void UnlockAllButtons(Transform trans)
	{
		foreach (Transform child in trans)
		{
			if (child.GetComponent<BoxCollider>())
			{
				child.GetComponent<BoxCollider>().enabled = true;
			}
			if (child.childCount > 0)
			{
				this.UnlockAllButtons(child);
			}
		}
	}

	/// <summary>
	/// Prizes and labels are set before the slide, and the spin button is enabled only in
	/// endOpenWheel once the 0.5 s move finishes.
	/// </summary>
	public void openWheel(Transform openPos)
	{
		this.initLabels();
		this.LockAllButtons(ScreenManager.get_current_screen().transform);
		TweenPosition tweenPosition = TweenPosition.Begin(base.gameObject, 0.5f, openPos.localPosition);
		tweenPosition.eventReceiver = base.gameObject;
		tweenPosition.callWhenFinished = "endOpenWheel";
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.lights.gameObject, 1f, 0f);
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		tweenAlpha.method = UITweener.Method.EaseInOut;
		tweenAlpha.style = UITweener.Style.PingPong;
	}

	/// <summary>
	/// With b = max_bet × max_lines, the base prize is round(1 + 10/√b) × 10b; for b = 100 that is
	/// 2 × 1000 = 2000. Segments get the base times 1, 5, 10 or 20 in wheel order, so the top prize
	/// there is 40000.
	/// </summary>
	private void initLabels()
	{
		double maxTotalBet = GameData.max_bet(World.player.get_level()) * GameData.max_lines(World.player.get_level());
		double basePrize = (maxTotalBet + 10.0 * Math.Sqrt(maxTotalBet)) * 10.0 / (maxTotalBet * 10.0);
		basePrize = Math.Round(Math.Round(Math.Round(basePrize) * (maxTotalBet * 10.0), 0));
		this.winAmounts = new int[]
		{
			(int)(basePrize * 5.0),
			(int)basePrize,
			(int)(basePrize * 10.0),
			(int)basePrize,
			(int)(basePrize * 5.0),
			(int)basePrize,
			(int)(basePrize * 5.0),
			(int)basePrize,
			(int)(basePrize * 5.0),
			(int)basePrize,
			(int)(basePrize * 5.0),
			(int)basePrize,
			(int)(basePrize * 10.0),
			(int)basePrize,
			(int)(basePrize * 20.0),
			(int)basePrize,
			(int)(basePrize * 5.0),
			(int)(basePrize * 10.0),
			(int)basePrize,
			(int)basePrize
		};
		bool doubled = !World.player.get_if_double_bonuses_expire();
		// winAmountsLabels must not exceed the 20 entries of winAmounts.
		for (int i = 0; i < this.winAmountsLabels.Length; i++)
		{
			int amount = (!doubled) ? this.winAmounts[i] : (this.winAmounts[i] * 2);
			string digits = string.Empty;
			// Stacks the digits one per line, so 2000 becomes "2\n0\n0\n0" once the trailing
			// newline is removed.
			foreach (char c in amount.ToString())
			{
				digits = digits + c + "\n";
			}
			digits = digits.Remove(digits.Length - 1, 1);
			this.winAmountsLabels[i].text = digits;
		}
	}

	private void endOpenWheel()
	{
		this.spinButton.GetComponent<BoxCollider>().enabled = true;
		this.spinButton.SetState(UIButtonColor.State.Normal, true);
	}

	/// <summary>
	/// Shows the win for 3 s, then sets stopGenarate and waits one 0.2 s colour cycle so the
	/// pending coroutine exits before the particles are hidden. Destroying the lights tween and
	/// resetting alpha lets the next open start from full brightness.
	/// </summary>
	private IEnumerator closeWheel()
	{
		yield return new WaitForSeconds(3f);
		this.stopGenarate = true;
		yield return new WaitForSeconds(0.2f);
		this.Particles.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(this.lights.GetComponent<TweenAlpha>());
		this.lights.alpha = 1f;
		TweenPosition tp = TweenPosition.Begin(base.gameObject, 0.5f, this.startPos);
		tp.eventReceiver = base.gameObject;
		tp.callWhenFinished = "endCloseWheel";
	}

	/// <summary>
	/// The spin button is disabled after the unlock, so it stays off until the next openWheel even
	/// if it lies under the current screen.
	/// </summary>
	private void endCloseWheel()
	{
		this.UnlockAllButtons(ScreenManager.get_current_screen().transform);
		this.spinButton.GetComponent<BoxCollider>().enabled = false;
		this.spinButton.SetState(UIButtonColor.State.Disabled, true);
		this.winDescription.text = "BONUS IN:";
		World.player.reset_next_bonus_time(false);
		BonusByTimerButton.resetCounter();
	}

	private void OnDestroy()
	{
		base.GetComponent<UIWidget>().onPostFill -= this.onPostFill;
	}

	public GameObject spiningWheel;

	public UILabel winLabel;

	public TextMeshPro winDescription;

	private Vector3 startPos;

	public static Wheel instance;

	/// <summary>
	/// Accumulated wheel angle in degrees, grown by each spin's full rotation.
	/// </summary>
	private int startAngle = 18;

	public UIButton spinButton;

	public UILabel[] winAmountsLabels;

	private int[] winAmounts;

	public ParticleSystem Particles;

	public UISprite lights;

	private bool stopGenarate;

	public enum Chance
	{
		BLUE1 = 5,
		PURPLE1 = 10,
		GREEN1 = 15,
		GOLD1 = 20,
		RED1 = 25,
		BLUE2 = 30,
		PURPLE2 = 35,
		GREEN2 = 40,
		GOLD2 = 45,
		RED2 = 50,
		BLUE3 = 55,
		PURPLE3 = 60,
		GREEN3 = 65,
		GOLD3 = 70,
		RED3 = 75,
		BLUE4 = 80,
		PURPLE4 = 85,
		GREEN4 = 90,
		GOLD4 = 95,
		RED4 = 100
	}

	/// <summary>
	/// Upper edge in degrees of each 18° segment, in winAmounts order.
	/// </summary>
	public enum WheelWinAngle
	{
		BLUE1 = 18,
		PURPLE1 = 36,
		GREEN1 = 54,
		GOLD1 = 72,
		RED1 = 90,
		BLUE2 = 108,
		PURPLE2 = 126,
		GREEN2 = 144,
		GOLD2 = 162,
		RED2 = 180,
		BLUE3 = 198,
		PURPLE3 = 216,
		GREEN3 = 234,
		GOLD3 = 252,
		RED3 = 270,
		BLUE4 = 288,
		PURPLE4 = 306,
		GREEN4 = 324,
		GOLD4 = 342,
		RED4 = 360
	}
}
