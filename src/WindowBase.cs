/*
 * Base behaviour for game windows: Awake fades in an optional shadow and shrinks the window to 1%
 * scale, then show() plays an open sound and starts a scale tween that calls OnWindowShow when it
 * ends. If there is no window transform, show() instead waits for the length of the window_show
 * curve. OnWindowShow marks the window as shown and, for a fixed set of window types, shows an ad
 * banner. hide() does nothing until then; it swaps the open sound for a close sound, fades the
 * shadow and tweens out into OnEndHide. OnEndHide runs the subclass hook, tells WindowManager,
 * invokes OnWindowCloseAction, hides the banner for the same types and destroys the GameObject.
 */
using UnityEngine;
using System.Collections;
using DTO;
using TObjectWindow = System.String;

/// <summary>
/// Класс реализует функционал для любого окна
/// </summary>
public class WindowBase : MonoBehaviour {
    /// <summary>
    /// Played by show() only when custom_sound_open is set and the name is not empty; hide() stops
    /// the same sound.
    /// </summary>
    public string sound_name_open = string.Empty;
    public string sound_name_close = string.Empty;
    /// <summary>
    /// Passed unchanged to OnWindowCloseAction when the window finishes closing.
    /// </summary>
    public WindowData windowData;

    public Transform window;
    public UISprite backgound_shadow;
    /// <summary>
    /// When false, the built-in "window-open" clip is used and sound_name_open is ignored;
    /// custom_sound_close does the same for "window-close".
    /// </summary>
    public bool custom_sound_open;
    public bool custom_sound_close;
    /// <summary>
    /// Invoked from OnEndHide after WindowManager has been told of the close and before the
    /// GameObject is destroyed.
    /// </summary>
    internal System.Action<WindowData> OnWindowCloseAction;

    /// <summary>
    /// Set only by OnWindowShow; hide() returns early while it is false, so a window cannot start
    /// closing before its show animation has finished.
    /// </summary>
    private bool isWindowShow = false;

    /// <summary>
    /// Target alpha of the shadow fade started in Awake; subclasses may override it, as
    /// Window_BuyCoins does with 0.39.
    /// </summary>
    internal virtual float get_shadow_alfa() {
        return 0.66f;
    }

    internal virtual bool CanShowBanner() {
        return false;
    }


    public virtual EGameWindow GetWindowType() {
        return EGameWindow.wnd_invalid;
    }

    public virtual bool OnlyOneInList() {
        return true;
    }

    public virtual void Init(object init_params) {
        // override
    }

    /// <summary>
    /// Runs before show(): starts the 0.3 s shadow fade-in and collapses the window to 1% on x and
    /// y so the show tween can grow it to full size.
    /// </summary>
    private void Awake() {
        if(backgound_shadow != null) {
            TweenAlpha.Begin(backgound_shadow.gameObject, 0.3f, get_shadow_alfa());
        }
        if(this.window != null) {
            this.window.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
        }
    }

    /// <summary>
    /// Показать окно
    /// </summary>
    public void show() {
        // A custom open sound with an empty name plays nothing; there is no fallback to the
        // default clip.
        if (custom_sound_open)
        {
            if(sound_name_open != string.Empty)
            {
                SoundManager.PlayFX(sound_name_open);
            }
        }
        else
        {
            SoundManager.PlayFX("window-open");
        }

        if(this.window != null) {
            // The tween calls OnWindowShow on this GameObject by name when it ends, so that method
            // name must stay as it is.
            SlotTweenScale tween = SlotTweenScale.Begin(window.gameObject, ETweenType.window_show, Vector3.one);
            tween.eventReciever = this.gameObject;
            tween.functionName = "OnWindowShow";
        } else {
            StartCoroutine(OnWindowShowDelay());
        }
    }
    /// <summary>
    /// задержка в случае, если окно для анимации не задано
    /// </summary>
    private IEnumerator OnWindowShowDelay() {
        // Waits until the last key time of the window_show curve, so windows without a window
        // transform reach OnWindowShow after the same delay as animated ones.
        AnimationCurve curve = SlotTweenManager.get_curve(ETweenType.window_show);
        yield return new WaitForSeconds(curve[curve.length - 1].time);
        OnWindowShow();
    }

    /// <summary>
    /// При открытии окна
    /// </summary>
    public virtual void OnWindowShow() {
        // The banner is shown only when the "disable ads" flag is off and the type is one of these
        // five; OnEndHide repeats the same check to hide it, so the two lists must stay identical.
        EGameWindow window_type = GetWindowType();
        if( !World.GetBool("disable ads") &&
            (window_type.Equals(EGameWindow.wnd_bonus_game_box) ||
            window_type.Equals(EGameWindow.wnd_extra_marks_present) ||
            window_type.Equals(EGameWindow.wnd_level_up) ||
            window_type.Equals(EGameWindow.wnd_rate_us) ||
            window_type.Equals(EGameWindow.wnd_settings))) {

            AdsManager.ShowBanner();
        }
        isWindowShow = true;
    }

    /// <summary>
    /// закрыть окно
    /// </summary>
    public virtual void hide() {
        
        if (!isWindowShow)
        {
            return;
        }

        // Stops the sound that show() started, chosen by the same custom_sound_open rule, then
        // plays the close sound chosen by custom_sound_close.
        if (custom_sound_open)
        {
            if (sound_name_open != string.Empty)
            {
                SoundManager.StopFX(sound_name_open);
            }
        }
        else
        {
            SoundManager.StopFX("window-open");
        }

        if (custom_sound_close)
        {
            if (sound_name_close != string.Empty)
            {
                SoundManager.PlayFX(sound_name_close);
            }
        }
        else
        {
            SoundManager.PlayFX("window-close");
        }

        if (backgound_shadow != null)
        {
            // Fades the shadow to fully transparent over the same 0.3 s used for the fade-in.
            TweenAlpha.Begin(backgound_shadow.gameObject, 0.3f, 0f);
        }
        if (this.window != null) {
            // OnEndHide is called by name when the window_hide tween finishes; without a window
            // transform it runs at once.
            SlotTweenScale tween = SlotTweenScale.Begin(window.gameObject, ETweenType.window_hide, Vector3.one);
            tween.eventReciever = this.gameObject;
            tween.functionName = "OnEndHide";
        } else {
            OnEndHide();
        }
    }

    /// <summary>
    /// После закрытия окна
    /// </summary>
	void OnEndHide() {
        // The subclass hook runs first, then the manager and the callback, and the object is
        // destroyed last, so every step still sees a live window.
        OnWindowClose();
        WindowManager.OnWindowClose(this);
        if(OnWindowCloseAction != null) {
            OnWindowCloseAction(this.windowData);
        }
        EGameWindow window_type = GetWindowType();
        if( !World.GetBool("disable ads") &&
            (window_type.Equals(EGameWindow.wnd_bonus_game_box) ||
            window_type.Equals(EGameWindow.wnd_extra_marks_present) ||
            window_type.Equals(EGameWindow.wnd_level_up) ||
            window_type.Equals(EGameWindow.wnd_rate_us) ||
            window_type.Equals(EGameWindow.wnd_settings))) {

            AdsManager.HideBanner();
        }
        GameObject.Destroy(this.gameObject);
    }

    public virtual void OnWindowClose() {

    }

    /// <summary>
    /// При нажатии на кнопку назад
    /// </summary>
    public virtual void OnBack() {
        // The back button closes the window like any hide() call and does nothing if the window
        // has not finished showing.
        hide();
    }
}
