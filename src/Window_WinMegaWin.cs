/*
 * Mega-win banner: each show waits 3 s, turns on the text objects and plays myAnim forward. The
 * window hides when that animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_WinMegaWin : WindowBase {
    public GameObject[] megaWinText;

    public Animation myAnim;

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_mega_win;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void OnWindowShow()
    {
        base.OnWindowShow();

        StartCoroutine(ShowMegaWin());
    }

    IEnumerator ShowMegaWin()
    {
        yield return new WaitForSeconds(3);
        foreach (var t in megaWinText) {
            t.SetActive(true);
        }

        ActiveAnimation aa = ActiveAnimation.Play(myAnim, AnimationOrTween.Direction.Forward);
        aa.eventReceiver = this.gameObject;
        // The animation finish calls "hide" by name on this object, so renaming that method leaves
        // the banner on screen.
        aa.callWhenFinished = "hide";
    }

    public override void OnBack()
    {
    }
}
