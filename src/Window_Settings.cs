/*
 * Settings window. Init loads the music and sound checkbox states from SoundManager and the spin
 * speed from the "SPEED" preference, which defaults to 0.5. The checkbox handlers pass changes to
 * SoundManager. SpeedConfig snaps the slider to a step and hands it to UIBaraban.
 */
using UnityEngine;

public class Window_Settings : WindowBase {
    public UICheckbox checkboxMusic;
    public UICheckbox checkboxSound;
    public UISlider spinSpeedSlider;

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_settings;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void Init(object init_params)
    {
        checkboxMusic.startsChecked = SoundManager.enable_music;
        checkboxSound.startsChecked = SoundManager.enable_sound;
        spinSpeedSlider.value = PlayerPrefs.GetFloat("SPEED", 0.5f);
    }

    void OnCheckMusic(bool isChecked)
    {
        SoundManager.set_enable_music(isChecked);
    }

    void OnCheckSound(bool isChecked)
    {
        SoundManager.set_enable_sound(isChecked);
    }

    //SPPED_CONFIG
    public void SpeedConfig(float value)
    {
        // For slider values in 0..1 this snaps to 0, 0.5 or 1: 0.7 gives round(1.4)/2 = 0.5 and
        // 0.8 gives round(1.6)/2 = 1. Mathf.Round sends exact halves to the even number, so 0.25
        // becomes 0.
        float step = Mathf.Round(value * 2) / 2;

        TweenValue.BeginUISlider(spinSpeedSlider.gameObject, spinSpeedSlider.transform, 0.1f, value, step);

        // Twice the step gives 0, 1 or 2, which picks the sound named for the new speed.
        switch (Mathf.RoundToInt(step * 2)) {
            case 0:
                SoundManager.PlayFX("Speed Normal");
                break;
            case 1:
                SoundManager.PlayFX("Speed Fast");
                break;
            case 2:
                SoundManager.PlayFX("Speed Faster");
                break;
        }

        UIBaraban.SetSpeed(step);
    }
}
