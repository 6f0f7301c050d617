/*
 * Runs a gamble on a row of face-down cards. Init turns the winning symbol count into a starting
 * prize. Each colour or suit button flips the current card in WaitAndShowCard and compares its
 * randomly chosen face with the guess. A colour match doubles the prize, a suit match quadruples
 * it, and a miss counts it down to zero and hides the window. Matched cards shrink and stack to
 * the right, and after the fifth match take_win pays out. cardIndex, cardFront and winAmount carry
 * state between picks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_GameCard : WindowBase {
    public delegate void Event();
    /// <summary>
    /// Both events mark the start and end of a reveal and are invoked directly, so with no handler
    /// attached the call throws NullReferenceException.
    /// </summary>
    public static event Event OnStartRevealEvent;
    public static event Event OnFinishRevealEvent;

    /// <summary>
    /// Red and Black are colour bets that pay x2; the four suits pay x4.
    /// </summary>
    enum ECardBet
    {
        Black, Red, Diamond, Leaf, Heart, Clover
    }

    public AudioClip clickSound;

    public Sprite[] cardsSprites;

    UI2DSprite cardFront;

    Animator cardAnimator;

    public GameObject[] cards;
    public GameObject starsParticles;
    public GameObject coinsParticles;
    public UILabel winAmountLabel;
    public UILabel x2AmountLabel;
    public UILabel x4AmountLabel;
    public UILabel betTimesLabel;

    /// <summary>
    /// [d00000]...[-] is NGUI colour markup; &amp;bet_times is replaced with the number of cards
    /// left.
    /// </summary>
    const string betString = "BET UP TO [d00000] &bet_times[-] TIMES";

    /// <summary>
    /// The current prize, which each win doubles or quadruples in place.
    /// </summary>
    public float winAmount;

    /// <summary>
    /// Index of the card in play, which is also the number of cards already won.
    /// </summary>
    int cardIndex;

    bool isLose;
    GameObject panel;

    public float volume = 1f;
    public float pitch = 1f;

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_bonus_game_card;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void Init(object init_params)
    {
        print("Init");
        if (init_params == null || !(init_params is List<UIBarabanSprite>))
        {
            hide();
            return;
        }

        InitGame(init_params as List<UIBarabanSprite>);
    }

    void InitGame(List<UIBarabanSprite> init_params)
    {
        cardAnimator = cards[0].GetComponent<Animator>();

        cardFront = cards[0].transform.GetChild(1).GetComponent<UI2DSprite>();
        // The face is picked uniformly. The checks in WaitAndShowCard expect cardsSprites in a
        // fixed order: 0 and 2 win on Red, 1 and 3 on Black, and 0 to 3 match Diamond, Leaf, Heart
        // and Clover.
        cardFront.sprite2D = cardsSprites[Random.Range(0, cardsSprites.Length)];


        float bet = World.player.get_last_bet() * World.player.get_last_bet_lines();

        // For example, a last bet of 10 on 20 lines is 200, so five symbols start at 800; any
        // other count leaves winAmount as it was.
        switch (init_params.Count)
        {
            case 3:
                winAmount = bet;
                break;
            case 4:
                winAmount = bet * 2;
                break;
            case 5:
                winAmount = bet * 4;
                break;
        }

        winAmountLabel.text = winAmount.ToString();
        x2AmountLabel.text = (winAmount * 2).ToString();
        x4AmountLabel.text = (winAmount * 4).ToString();

        // cardIndex is zero on a fresh window, so with five cards the label starts at "5".
        betTimesLabel.text = betString.Replace("&bet_times", (cards.Length - cardIndex).ToString());
    }

    /// <summary>
    /// Each of the six click handlers plays the click sound only when sound is enabled, then starts
    /// the reveal with its own bet.
    /// </summary>
    public void OnClickRed()
    {
        if (SoundManager.enable_sound) {
            NGUITools.PlaySound(clickSound, volume, pitch);
        }

        StartCoroutine(WaitAndShowCard(ECardBet.Red));
    }

    public void OnClickBlack()
    {
        if (SoundManager.enable_sound) {
            NGUITools.PlaySound(clickSound, volume, pitch);
        }

        StartCoroutine(WaitAndShowCard(ECardBet.Black));
    }

    public void OnClickDiamond()
    {
        if (SoundManager.enable_sound) {
            NGUITools.PlaySound(clickSound, volume, pitch);
        }

        StartCoroutine(WaitAndShowCard(ECardBet.Diamond));
    }

    public void OnClickLeaf()
    {
        if (SoundManager.enable_sound) {
            NGUITools.PlaySound(clickSound, volume, pitch);
        }

        StartCoroutine(WaitAndShowCard(ECardBet.Leaf));
    }

    public void OnClickHeart()
    {
        if (SoundManager.enable_sound) {
            NGUITools.PlaySound(clickSound, volume, pitch);
        }

        StartCoroutine(WaitAndShowCard(ECardBet.Heart));
    }

    public void OnClickClover()
    {
        if (SoundManager.enable_sound) {
            NGUITools.PlaySound(clickSound, volume, pitch);
        }

        StartCoroutine(WaitAndShowCard(ECardBet.Clover));
    }

    /// <summary>
    /// Counts the label up over 0.8 s from the old prize to the new one, then updates the field and
    /// the next offers. From 200 the label counts to 400, and the x2 and x4 labels read 800 and
    /// 1600.
    /// </summary>
    void winX2()
    {
        starsParticles.SetActive(true);

        SoundManager.PlayFX("Cards Win");

        TweenValue.BeginUILabel(winAmountLabel.gameObject, winAmountLabel.transform, 0.8f, winAmount, winAmount * 2, "{0:0}");
        winAmount *= 2;

        x2AmountLabel.text = (winAmount * 2).ToString();
        x4AmountLabel.text = (winAmount * 4).ToString();
    }

    /// <summary>
    /// Same as winX2 with a factor of four; from 200 the label counts to 800, with 1600 and 3200
    /// offered next.
    /// </summary>
    void winX4()
    {
        starsParticles.SetActive(true);

        SoundManager.PlayFX("Cards Win");

        TweenValue.BeginUILabel(winAmountLabel.gameObject, winAmountLabel.transform, 0.8f, winAmount, winAmount * 4, "{0:0}");
        winAmount *= 4;

        x2AmountLabel.text = (winAmount * 2).ToString();
        x4AmountLabel.text = (winAmount * 4).ToString();
    }

    /// <summary>
    /// Counts the label down to zero and clears both offers. The tween's finish callback
    /// OnEndTweenMoney is found by name; it waits 1 s and then hides the window.
    /// </summary>
    void lose()
    {
        SoundManager.PlayFX("double_loose");

        var tweenValue = TweenValue.BeginUILabel(winAmountLabel.gameObject, winAmountLabel.transform, 0.8f, winAmount, 0, "{0:0}");

        x2AmountLabel.text = "0";
        x4AmountLabel.text = "0";

        tweenValue.eventReceiver = gameObject;
        tweenValue.callWhenFinished = "OnEndTweenMoney";
    }

    void OnEndTweenMoney()
    {
        StartCoroutine(hideWithDelay());
    }

    IEnumerator hideWithDelay()
    {
        yield return new WaitForSeconds(1);
        hide();
    }

    /// <summary>
    /// Fires the reveal-start event and shows coin particles. After 5 s it adds winAmount to the
    /// player's coins and hides the window.
    /// </summary>
    public void take_win()
    {
        OnStartRevealEvent();

        coinsParticles.SetActive(true);
        SoundManager.PlayFX("get_bonus");
        StartCoroutine(take_win_delay());
    }


    IEnumerator take_win_delay()
    {
        yield return new WaitForSeconds(5);
        World.player.update_monets(winAmount);
        hide();
    }


    /// <summary>
    /// Flip sequence for cards[cardIndex]: the card turns 180° over 1 s. Meanwhile it grows to 1.2×
    /// in 0.5 s, then scales by 0.833 (about 1/1.2) in the next 0.5 s, back to its size.
    /// </summary>
    IEnumerator WaitAndShowCard(ECardBet bet)
    {
        var front = cards[cardIndex].transform.GetChild(0).GetComponent<UIWidget>();
        var back = cards[cardIndex].transform.GetChild(1).GetComponent<UIWidget>();

        OnStartRevealEvent();

        starsParticles.SetActive(false);

        TweenRotation.Begin(cards[cardIndex], 1f, Quaternion.Euler(0, 180, 0));

        TweenScale.Begin(cards[cardIndex], 0.5f, new Vector3(cards[cardIndex].transform.localScale.x * 1.2f,
            cards[cardIndex].transform.localScale.y * 1.2f, cards[cardIndex].transform.localScale.z));

        yield return new WaitForSeconds(0.5f);

        // Halfway through the turn, child 1, which holds the random face, is raised two depth
        // steps so it draws over child 0.
        back.depth += 2;
        TweenScale.Begin(cards[cardIndex], 0.5f, new Vector3(cards[cardIndex].transform.localScale.x * 0.833f,
            cards[cardIndex].transform.localScale.y * 0.833f, cards[cardIndex].transform.localScale.z));

        yield return new WaitForSeconds(0.5f);

        // A miss ends the coroutine with yield break, so the card stays in place and cardIndex
        // does not advance.
        switch (bet)
        {
            case ECardBet.Black:
                if (cardFront.sprite2D == cardsSprites[1] || cardFront.sprite2D == cardsSprites[3])
                {
                    winX2();
                }
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Red:
                if (cardFront.sprite2D == cardsSprites[0] || cardFront.sprite2D == cardsSprites[2])
                {
                    winX2();
                }
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Diamond:
                if (cardFront.sprite2D == cardsSprites[0])
                {
                    winX4();
                }
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Leaf:
                if (cardFront.sprite2D == cardsSprites[1])
                {
                    winX4();
                }
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Heart:
                if (cardFront.sprite2D == cardsSprites[2])
                {
                    winX4();
                }
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Clover:
                if (cardFront.sprite2D == cardsSprites[3])
                {
                    winX4();
                }
                else
                {
                    lose();
                    yield break;
                }
                break;
        }

        // Moves the won card right by 70 per remaining card and toward the viewer by 10 per card
        // won, and shrinks it to 0.6×. For cardIndex 0 of five cards that is +350 on x and z =
        // -10.
        TweenPosition.Begin(cards[cardIndex], 0.5f, new Vector3(
            cards[cardIndex].transform.localPosition.x + 70 * (cards.Length - cardIndex),
            cards[0].transform.localPosition.y + (cards[cardIndex].transform.localScale.y * 0.6f / 4),
            -10 * (cardIndex + 1)));

        TweenScale.Begin(cards[cardIndex], 0.5f, new Vector3(cards[cardIndex].transform.localScale.x * 0.6f,
            cards[cardIndex].transform.localScale.y * 0.6f, cards[cardIndex].transform.localScale.z));

        yield return new WaitForSeconds(0.5f);

        // Fixed depths keep later cards above earlier ones and each face above its back, e.g. 60
        // and 61 for the first card and 70 and 71 for the second.
        front.depth = 50 + 10 * (cardIndex + 1);
        back.depth = 51 + 10 * (cardIndex + 1);

        yield return new WaitForSeconds(0.5f);

        cardIndex++;

        betTimesLabel.text = betString.Replace("&bet_times", (cards.Length - cardIndex).ToString());

        // After five wins the payout starts and OnFinishRevealEvent is not fired. Otherwise the
        // next card gets a new random face before listeners learn that the reveal has ended.
        if (cardIndex == 5)
        {
            take_win();
        }
        else
        {
            cardAnimator = cards[cardIndex].GetComponent<Animator>();

            cardFront = cards[cardIndex].transform.GetChild(1).GetComponent<UI2DSprite>();
            cardFront.sprite2D = cardsSprites[Random.Range(0, cardsSprites.Length)];

            OnFinishRevealEvent();
        }
    }

    /// <summary>
    /// Draws entries at random without replacement into a new list, leaving the input list empty.
    /// </summary>
    List<BoxBonus> Randomize(List<BoxBonus> list)
    {
        List<BoxBonus> result = new List<BoxBonus>();

        while (list.Count > 0)
        {
            int index = Random.Range(0, list.Count);

            result.Add(list[index]);
            list.RemoveAt(index);
        }

        return result;
    }

    public override void OnBack()
    {
    }
}
