/*
 * A help window whose only behaviour is its window type and allowing the banner.
 */
using UnityEngine;

public class Window_Help : WindowBase
{
    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_help;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }
}
