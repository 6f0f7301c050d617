/*
 * Panel whose public methods trigger game features on demand: win windows, level-ups, bonus games,
 * the rate window, timer bonuses and boosters. The feedback flow cycles through
 * UISlotController.feedbackClipNames and plays each sound. It then animates the shared
 * feedbackLabel through three tween stages, with handleFeedback as the finish callback that
 * advances a counter from stage to stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QAPanel : MonoBehaviour
{

	public void big_win () {
        WindowManager.show_window(EGameWindow.wnd_big_win);
    }
    
    public void mega_win () {
        WindowManager.show_window(EGameWindow.wnd_mega_win);
    }
    
    private int feedbackNum;
    public void feedback () {
        // feedbackNum wraps to 0 after the last name, so with three clip names the order is 0, 1,
        // 2, 0.
        string assetName = UISlotController.feedbackClipNames[feedbackNum];
        feedbackNum++;
        if (feedbackNum == UISlotController.feedbackClipNames.Length)
        {
            feedbackNum = 0;
        }
        SoundManager.PlayFX(assetName);
        
        // The label text is the clip name with underscores turned into spaces and upper-cased, so
        // "nice_win" becomes "NICE WIN".
        assetName = assetName.Replace('_', ' ').ToUpper();
        UISlotController.instance.feedbackLabel.text = assetName;
        
        UISlotController.instance.feedbackLabel.transform.localScale = new Vector3(0.01f,0.01f,1);
        UISlotController.instance.feedbackLabel.gameObject.SetActive(true);
        
        TweenAlpha tweenAlpha = TweenAlpha.Begin(UISlotController.instance.feedbackLabel.gameObject, 0.5f, 1);
        TweenAlpha.Begin(UISlotController.instance.feedbackLabel.transform.GetChild(0).gameObject, 0.5f, 0.5f);
        TweenPosition.Begin(UISlotController.instance.feedbackLabel.gameObject, 0.5f, UISlotController.instance.feedbackLabel.transform.localPosition + new Vector3(0,90));
        TweenScale.Begin(UISlotController.instance.feedbackLabel.gameObject, 0.5f, new Vector3(0.76f,0.76f,1));

        // Only the main alpha tween reports completion, so handleFeedback runs once per stage.
        tweenAlpha.eventReceiver = gameObject;
        tweenAlpha.callWhenFinished = "handleFeedback";
    }
    
    private int handleFeedbackCount = 0;
    public void handleFeedback (UITweener sender) {
        // Stage 1 re-targets alpha to 1 over one second, which holds the label visible. Stage 2
        // fades the label and its child to 0, moves the label up another 90 and scales it to 1.
        // Stage 3 hides it, moves it down 180 to undo both 90-unit rises and resets the counter
        // for the next run.
        handleFeedbackCount++;
        switch (handleFeedbackCount) {
            case 1:
                TweenAlpha tweenAlpha = TweenAlpha.Begin(UISlotController.instance.feedbackLabel.gameObject, 1, 1);
                tweenAlpha.eventReceiver = gameObject;
                tweenAlpha.callWhenFinished = "handleFeedback";
                break;
            case 2:
                tweenAlpha = TweenAlpha.Begin(UISlotController.instance.feedbackLabel.gameObject, 0.5f, 0);
                TweenAlpha.Begin(UISlotController.instance.feedbackLabel.transform.GetChild(0).gameObject, 0.5f, 0.0f);
                TweenPosition.Begin(UISlotController.instance.feedbackLabel.gameObject, 0.5f, UISlotController.instance.feedbackLabel.transform.localPosition + new Vector3(0,90));
                TweenScale.Begin(UISlotController.instance.feedbackLabel.gameObject, 0.5f, Vector3.one);
                tweenAlpha.eventReceiver = gameObject;
                tweenAlpha.callWhenFinished = "handleFeedback";
                break;
            case 3:
                UISlotController.instance.feedbackLabel.gameObject.SetActive(false);
                UISlotController.instance.feedbackLabel.transform.localPosition = UISlotController.instance.feedbackLabel.transform.localPosition - new Vector3(0,180);
                handleFeedbackCount = 0;
                break;
        }
    }
    
    public void bonus_game () {
        EGameWindow game = World.GetRandomGame();
        List<UIBarabanSprite> sprite_ids = new List<UIBarabanSprite>();
        sprite_ids.Add(new UIBarabanSprite());
        sprite_ids.Add(new UIBarabanSprite());
        sprite_ids.Add(new UIBarabanSprite());
        WindowManager.show_window(game, sprite_ids);
    }
    
    public void level_up() {
        // Adds the experience GameData reports for the player's current level.
        World.player.update_experience(GameData.experience_for_levelup(World.player.get_level()));
    }

	public void rate_us () {
		WindowManager.show_window (EGameWindow.wnd_rate_us);
	}

    public void wheel() {
        BonusByTimerButton.qa = true;
        // These are set before loading the lobby so they are in place when the lobby screen is
        // created.
        PlayerPrefs.SetInt("BONUS COUNTER", 3);
        ScreenManager.load_screen(EScreen.lobby);
    }

    public void special_bonus() {
        BonusByTimerButton.qa = true;
        ScreenManager.load_screen(EScreen.lobby);
    }

    public void all_boosters () {
        World.player.reset_triple_level_bonus_time(false);
        World.player.reset_double_earnings_time(false);
        World.player.reset_double_bonuses_time(false);        
    }
	
}
