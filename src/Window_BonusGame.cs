/*
 * Window that loads the match3 screen once it has closed; both the start button and the back
 * button just hide it.
 */
using UnityEngine;
using DTO;
using TObjectWindow = System.String;

public class Window_BonusGame : WindowBase {

    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_bonus_game;
    }

    internal override bool CanShowBanner() {
        return true;
    }

    void on_button_start() {
        hide();
    }

    public override void OnWindowClose() {
        ScreenManager.load_screen(EScreen.match3);
    }

    public override void OnBack() {
        on_button_start();
    }

}
