/*
 * Out-of-coins prompt; OpenBuyCoins closes it and opens wnd_add_found with "Coins" as that
 * window's init parameter.
 */
using UnityEngine;

public class Window_OutOfCoins : WindowBase {
    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_out_of_coins;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public void OpenBuyCoins()
    {
        hide();
        WindowManager.show_window(EGameWindow.wnd_add_found, "Coins");    
    }

}
