/*
 * Big-win banner: each show waits 3 s, turns on the text objects and plays myAnim forward. The
 * window hides when that animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_WinBigWin : WindowBase {
    public GameObject[] bigWinText;

    public Animation myAnim;

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_big_win;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void OnWindowShow()
    {
        base.OnWindowShow();

        StartCoroutine(ShowBigWin());
    }

    IEnumerator ShowBigWin()
    {
        yield return new WaitForSeconds(3);
        foreach (var t in bigWinText) {
            t.SetActive(true);
        }

        ActiveAnimation aa = ActiveAnimation.Play(myAnim, AnimationOrTween.Direction.Forward);
        aa.eventReceiver = this.gameObject;
        // "hide" is looked up by name on this object when the animation finishes, so it must stay
        // a method reachable by that name.
        aa.callWhenFinished = "hide";
    }

    public override void OnBack()
    {
    }
}
