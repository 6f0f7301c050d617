/*
 * Runs the timed coin bonus. The button is enabled when the player's next bonus time has passed or
 * when the bonus timer expires. A click starts a chain of NGUI tweens whose finish callbacks call
 * showPanel, then update_bonus, then disableParcticales. update_bonus credits the coins, counts
 * collected bonuses in PlayerPrefs under "BONUS COUNTER" and lights one counter image per bonus;
 * two bonuses can unlock the scratch-cards button, and the fourth opens the wheel and wraps the
 * counter to zero. resetCounter goes through the static instance set in Awake, so this component
 * must have woken first.
 */
using System;
using UnityEngine;
using System.Collections;
using TMPro;

public class BonusByTimerButton : MonoBehaviour {
	public UISprite clockSprite;
	private UIButton bonusButton;
    public TimerView timerView;

    public GameObject coinsParticles;
    public UIPanel BonusPanel;

    public Transform startPos, endPos, openWheelPos;

    public UISprite[] CounterImages;
    public UIButton scratchCardsButton;

	/// <summary>
	/// When set, Start resets the bonus time and claims a bonus at once, and the next bonus-timer
	/// expiry only clears this flag instead of enabling the button.
	/// </summary>
	public static bool qa = false;

    private static BonusByTimerButton instance;

    void Awake()
    {
        instance = this;
		
        bonusButton = GetComponent<UIButton>();
        TimerManager.OnTimerExpire += OnTimerExpire;

        // The button is ready at load only if the stored next-bonus time is already past;
        // otherwise the timer view runs until TimerManager reports the bonus expiry.
        SetBtnEnable ((World.player.get_next_bonus_time () <= DateTime.Now));
    }

	// Use this for initialization
    void Start() {
        StartCoroutine(update_couner_state(true));
		if (qa) {
			World.player.reset_next_bonus_time (true);
			OnClick ();
		}
    }

    void OnTimerExpire(ETimer timer)
    {
        // Other timers share this event, so only the bonus timer acts here.
        if (timer == ETimer.bonus)
        {
            timerView.Stop();

			if (qa) {
				qa = false;
			} else {
				SetBtnEnable (true);
			}
        }
    }

    void OnClick()
    {
        // Particles start from startPos, the same spot disableParcticales returns them to at the
        // end of a cycle.
        coinsParticles.transform.localPosition = startPos.localPosition;

        // дизейблим на время проигрывания анимации бонуса
        SetBtnEnable (false);

        coinsParticles.SetActive(true);
        SoundManager.PlayFX("click");

        // After a 0.8 s delay the particles fly toward z -4000 for one second. When that tween
        // ends, NGUI calls showPanel by name on this object, so renaming any method in the chain
        // breaks it.
        TweenPosition tween = TweenPosition.Begin(coinsParticles, 1.0f, new Vector3(0, 0, -4000f));
        tween.delay = 0.8f;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "showPanel";
    }

    public void showPanel()
    {
        // The label shows the base bonus when the double-bonus period has expired and twice that
        // otherwise. update_bonus credits the same choice, so the label and the payout match.
        BonusPanel.transform.GetChild(0).GetComponent<UILabel>().text = World.player.get_if_double_bonuses_expire() ?
            World.player.get_bonus_coins().ToString() : (World.player.get_bonus_coins() * 2).ToString();
        TweenAlpha.Begin(BonusPanel.gameObject, 0.5f, 1f);

        // The particles wait two seconds while the panel is visible, then move to endPos in half a
        // second and trigger update_bonus.
        TweenPosition tween = TweenPosition.Begin(coinsParticles, 0.5f, endPos.localPosition);
        tween.delay = 2;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "update_bonus";
    }

    private void SetBtnEnable(bool _enable)
    {
        // кнопка активна?
        bonusButton.isEnabled = _enable;

        if (timerView != null && timerView.labelTimer != null)
        {
            if (_enable)
            {
                timerView.Stop();
                timerView.labelTimer.text = "READY";
                timerView.labelTimer.color = Color.white;
            }
            else
            {
                timerView.labelTimer.color = Color.white;
                timerView.Play();
            }
        }

        if (clockSprite != null)
        {
            if (_enable)
            {
                // The ready state pulses the clock between its current scale and 3% larger. The
                // disabled branch destroys that tween and restores pixel-perfect size, so the
                // pulse leaves no scale behind.
                var tween = (TweenScale.Begin(clockSprite.gameObject, 0.8f, clockSprite.transform.localScale * 1.03f));
                tween.from = clockSprite.transform.localScale;
                tween.style = UITweener.Style.PingPong;
            }
            else
            {
                var tween = clockSprite.gameObject.GetComponent<TweenScale>();

                if (tween != null)
                    Destroy(tween);

                clockSprite.color = Color.white;
                clockSprite.MakePixelPerfect();
            }
        }
    }

    public void update_bonus()
    {
        World.player.update_monets(World.player.get_if_double_bonuses_expire() ? World.player.get_bonus_coins() : (World.player.get_bonus_coins() * 2));
        SoundManager.PlayFX("sfx_alchemy_game_over");

        // Добавлен счетчик бонусов для последующей разблокровки кнопки "NEW: SCRATCH CARDS"
        var bonus_counter = PlayerPrefs.GetInt("BONUS COUNTER", 0);
        // The value read is the count before this bonus, so a stored 3 becomes 4 here.
        PlayerPrefs.SetInt("BONUS COUNTER", bonus_counter + 1);

        // регенерируем бонус
	    if (bonus_counter != 3)
	    {
	        // When the count was 3 before this bonus, the next bonus time is not regenerated.
	        World.player.reset_next_bonus_time(false);
	    }

        // The coroutine waits three seconds before lighting the counter, letting the coin
        // animation finish first.
        StartCoroutine(update_couner_state(false));

        // Fades the panel out; disableParcticales then hides the particles and repositions them
        // for the next click.
        var tween = TweenAlpha.Begin(BonusPanel.gameObject, 0.8f, 0);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "disableParcticales";
    }

    public static void resetCounter()
    {
        // The bonus button waits for its timer again, and the scratch cards take no clicks.
        instance.SetBtnEnable(false);
        instance.scratchCardsButton.GetComponent<BoxCollider>().enabled = false;
        instance.scratchCardsButton.SetState(UIButtonColor.State.Disabled, true);

        // Strips the "_on" suffix from the first four counter images, so CounterImages must hold
        // at least four entries.
        for (int i = 0; i < 4; i++)
        {
             instance.CounterImages[i].spriteName = instance.CounterImages[i].spriteName.Replace("_on", string.Empty);
        }
    }

    private IEnumerator update_couner_state(bool start)
    {
        // анимация задержена, только после проигрывания анимации нового бонуса
        if (!start)
        {
            yield return new WaitForSeconds(3);

            SoundManager.PlayFX("Bonus Light");
        }

        // Добавлен счетчик бонусов для последующей разблокровки кнопки "NEW: SCRATCH CARDS"
        var BonusCounter = PlayerPrefs.GetInt("BONUS COUNTER", 0);
        // A stored 4 is written back as 0 so the next bonus starts a new round. The local value
        // stays 4, so this pass still lights all four images and runs the fourth-bonus case.
        if (BonusCounter == 4)
        {
            PlayerPrefs.SetInt("BONUS COUNTER", 0);
            BonusCounter = 4;
        }

        // при старте отмечает живые бонусы, иначе отмечает последний полученный бонус
        if (start)
        {
            for (int i = 0; i < BonusCounter; i++)
            {
                CounterImages[i].spriteName = CounterImages[i].spriteName + "_on";
            }
        }
        else
        {
            // After a bonus only the newest image is lit, at index count minus one; for example, a
            // count of 2 lights CounterImages[1].
            CounterImages[BonusCounter - 1].spriteName = CounterImages[BonusCounter - 1].spriteName + "_on";
        }

        var canOpenScratchCardsOpen = false;
        // Counts 1 and 3 leave the flag false, so the else branch below removes any pulse from the
        // scratch-cards button.
        switch (BonusCounter)
        {
            // Если второй бонус получен, то разблокровка кнопки "NEW: SCRATCH CARDS"
            case 2:
                canOpenScratchCardsOpen = World.GetBool("SCRATCH CARDS");
                scratchCardsButton.GetComponent<BoxCollider>().enabled = canOpenScratchCardsOpen;
			    scratchCardsButton.SetState (canOpenScratchCardsOpen ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, ! start);
                break;
            case 4:
                // Открытие Кола фортуны
                if (!start)
                    Wheel.instance.openWheel(openWheelPos);

                canOpenScratchCardsOpen = World.GetBool("SCRATCH CARDS");
                scratchCardsButton.GetComponent<BoxCollider>().enabled = canOpenScratchCardsOpen;
                scratchCardsButton.SetState(canOpenScratchCardsOpen ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, !start);
                break;
        }

        if (canOpenScratchCardsOpen)
        {
            var tween = (TweenScale.Begin(scratchCardsButton.gameObject, 0.8f, scratchCardsButton.transform.localScale * 1.03f));
            tween.from = scratchCardsButton.transform.localScale;
            tween.style = UITweener.Style.PingPong;
        }
        else
        {
            var tween = scratchCardsButton.gameObject.GetComponent<TweenScale>();

            if (tween != null)
                Destroy(tween);
        }
    }

    private void disableParcticales()
    {
        BonusPanel.alpha = 0;
        coinsParticles.SetActive(false);
        // Leaves the panel transparent and the particles inactive at startPos, which is the state
        // OnClick expects.
        coinsParticles.transform.localPosition = startPos.localPosition;
    }

    private void OnDestroy()
    {
        // Removes the handler from the static event so TimerManager does not call into a destroyed
        // button.
        TimerManager.OnTimerExpire -= OnTimerExpire;
    }
}
