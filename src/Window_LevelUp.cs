/*
 * Shows the level-up award. Start fills the labels with the player's level, line and bet limits
 * and the bonus. Each OnWindowShow pays that bonus, plays a cash sound and hides the window after
 * 10 s. The bonus is tripled unless get_if_triple_level_bonus_expire returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_LevelUp : WindowBase {

    public UILabel[] labelsLevel;
    public UILabel labelMaxLines;
    public UILabel labelMaxBet;
    public UILabel labelBonus;

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_level_up;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    void Start()
    {
        int level = World.player.get_level();

        if (labelsLevel != null) {
            foreach (var label in labelsLevel) {
                label.text = level.ToString();
            }
        }

        if(labelMaxLines != null) {
            // Replace fills the placeholder in the label's designed text; once replaced, the
            // placeholder is gone, so a second pass on the same label changes nothing.
            labelMaxLines.text = labelMaxLines.text.Replace("&max_lines", GameData.max_lines(level).ToString());
        }

        if(labelMaxBet != null) {
            // "#,#" adds group separators, e.g. 25000 becomes "25,000" in an English culture; a
            // zero prints as an empty string.
            labelMaxBet.text = labelMaxBet.text.Replace("&max_bet", GameData.max_bet(level).ToString("#,#"));
        }

        if(labelBonus != null) {
            labelBonus.text = "$" + (World.player.get_if_triple_level_bonus_expire() ? GameData.levelup_bonus(level).ToString("#,#"): (GameData.levelup_bonus(level) * 3).ToString("#,#"));
        }
    }
   
    public override void OnWindowShow()
    {
        base.OnWindowShow();

        int level = World.player.get_level();

        // Uses the same choice as the bonus label: a base bonus of 1000 pays 3000 unless the
        // expire check returns true.
        float levelup_bonus = World.player.get_if_triple_level_bonus_expire() ? GameData.levelup_bonus(level) : GameData.levelup_bonus(level) * 3;

        World.player.update_monets(levelup_bonus);

        SoundManager.PlayFX("cash");

        StartCoroutine(hiheWithDelay(10));
    }


    IEnumerator hiheWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        hide();
    }
}
