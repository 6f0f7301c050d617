/*
 * Rate prompt; on_rate opens the store page for this app's own package name through
 * NotificationUtils, then hides the window.
 */
using UnityEngine;

public class Window_RateUs : WindowBase {

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_rate_us;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public void on_rate()
    {
        NotificationUtils.OpenInMarket(NotificationUtils.getPackageName());
        hide();
    }

}
