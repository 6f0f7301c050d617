/*
 * Drives the spin label and press-and-hold auto spin. Releasing the button always asks
 * UISlotController to spin, while holding it longer than pressedTime seconds switches auto spin on
 * and spins at once. Auto-mode changes arrive through UISpinButton's event and move labelSpin down
 * to make room for labelAuto, and free-spin counts replace the spin text.
 */
using UnityEngine;
using TMPro;

public class SpinButtonManager : MonoBehaviour {

	public UILabel labelAuto;
	public UILabel labelSpin;

	private bool isPlaying;
	private bool isPressed;

	public static bool isAuto = false;

	/// <summary>
	/// Hold duration in seconds, set in the inspector, that turns a press into auto spin.
	/// </summary>
	public float pressedTime;
	private float pressBegin;

	void Awake()
	{
		UISpinButton.OnAutoSpinModeEvent += OnAutoSpinModeChanged;
		UISlotController.OnSpinEvent += OnSpinEvent;
		UISlotController.OnStopEvent += OnStopEvent;
		Player.onFreeSpinCountChanged += OnFreeSpin;
	}

	void OnAutoSpinModeChanged(bool _autoSpin)
	{
        if (_autoSpin)
            SetAutoMode();
        else
            ResetAutoSpinMode();
	}

	void OnPress(bool pressed)
	{
        if (pressed)
        {
            pressBegin = Time.time;

            // A press during auto spin only turns auto off. isPressed is cleared so Update cannot
            // switch it back on while the button is held.
            if (isAuto)
            {
                UISlotController.instance.SetAutoSpinMode(false);
                isPressed = false;
                return;
            }
        }
        else
        {
            // Zero means no press is in progress, which Update checks.
            pressBegin = 0;

            SendSpin();
        }

        isPressed = pressed;
	}

	void Update()
	{
        // isPressed and pressBegin are cleared after the switch, so auto spin triggers only once
        // per hold.
        if (pressBegin != 0 && isPressed && (Time.time - pressBegin) > pressedTime)
        {
            if (isPressed)
            {
                UISlotController.instance.SetAutoSpinMode(true);
                SendSpin();
                isPressed = false;
                pressBegin = 0;

                return;
            }
        }
	}

	private void SendSpin()
	{
        UISlotController.instance.Spin();
	}

	private void ResetAutoSpinMode()
	{
		if (!isAuto)
			return;

		isAuto = false;

		labelAuto.alpha = 0.0f;
		Vector3 pos = labelSpin.transform.localPosition;
		pos.y = 0;
		labelSpin.transform.localPosition = pos;

        isPressed = false;
    }

    private void SetAutoMode()
    {
        if (isAuto)
            return;

        isAuto = true;

        Vector3 pos = labelSpin.transform.localPosition;
        pos.y = -14;
        labelSpin.transform.localPosition = pos;

        labelAuto.alpha = 1f;
	}

	void OnSpinEvent()
	{
		isPlaying = true;
	}

	void OnStopEvent()
	{
		isPlaying = false;
	}

	void OnFreeSpin(int free_count, bool start)
	{
        // For example, 3 free spins show "free:3", and zero restores "SPIN".
        labelSpin.text = free_count > 0 ? ("free:" + free_count) : "SPIN";
	}

	void OnDestroy()
	{
		UISpinButton.OnAutoSpinModeEvent -= OnAutoSpinModeChanged;
		UISlotController.OnSpinEvent -= OnSpinEvent;
		UISlotController.OnStopEvent -= OnStopEvent;
		Player.onFreeSpinCountChanged -= OnFreeSpin;
	}
}
