/*
 * Window that closes itself five seconds after its show animation ends; its type also makes the
 * base class show and hide the ad banner.
 */
using System.Collections;
using System.Collections.Generic;
using DTO;
using UnityEngine;

using TObjectWindow = System.String;

public class Window_ExtraPresent : WindowBase {

    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_extra_marks_present;
    }

    internal override bool CanShowBanner() {
        return true;
    }

    public override void OnWindowShow() {
        base.OnWindowShow();

        StartCoroutine(hideDelay());
    }

    IEnumerator hideDelay() {
        yield return new WaitForSeconds(5.0f);
        hide();
    }

}
