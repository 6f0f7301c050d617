/*
 * Spin/stop button that alternates between asking UISlotController to spin and to stop. A click
 * sets the stop state and locks the button; the controller's can-stop event unlocks it and
 * relabels it STOP, and the stop or cancel event returns it to SPIN. Auto mode is a static flag
 * whose setter updates this instance's labels and mask pulse and raises OnAutoSpinModeEvent for
 * listeners such as SpinButtonManager.
 */
using UnityEngine;
using TMPro;

public class UISpinButton : MonoBehaviour {

    #region static variable

    public static UISpinButton instance = null;

    public static bool m_autoMode = false;

    #endregion

    public UIButton button;

    public TextMeshPro labelSpin;
    public TextMeshPro labelHold;

    public GameObject mask;

    private bool isStopButton = false;

    private UIWidget[] widgets = new UIWidget[0];

    #region event



    public delegate void EventBool(bool _auto);

    public static event EventBool OnAutoSpinModeEvent;
    /// <summary>
    /// Setting the flag always refreshes the visuals and raises the event, even when the value does
    /// not change.
    /// </summary>
    public static bool AutoMode
    {
        set
        {
            m_autoMode = value;
            if (instance != null)
                instance.SetAutoSpinMode();

            if (OnAutoSpinModeEvent != null)
                OnAutoSpinModeEvent(value);
        }

        get
        {
            return m_autoMode;
        }
    }

    #endregion

    private void SetAutoSpinMode()
    {
        // Speed comes from PlayerPrefs "SPEED" with a default of 0.5: exactly 0.5 reads Fast,
        // lower reads Normal and higher reads Faster.
        float speed = PlayerPrefs.GetFloat("SPEED", 0.5f);
        if (m_autoMode)
        {
            labelHold.text = "Speed: " + (speed == 0.5f ? "Fast" : speed < 0.5f ? "Normal" : "Faster");
            labelSpin.text = "STOP";
            // The mask's alpha ping-pongs to 0.5 over 0.2 s while auto mode lasts. Leaving auto
            // mode destroys that tween and sets alpha to 0.
            var tween = TweenAlpha.Begin(this.mask, 0.2f, 0.5f);
            tween.method = UITweener.Method.EaseInOut;
            tween.style = UITweener.Style.PingPong;
        }
        else
        {
            labelHold.text = "HOLD FOR AUTO";
            labelSpin.text = "SPIN";
            Destroy(this.mask.GetComponent<TweenAlpha>());
            this.mask.GetComponent<UIWidget>().alpha = 0;
        }
    }

    public void AutoSpinMode()
    {
        // The flag is set before Spin so that handlers checking AutoMode during the spin, such as
        // OnSpinEvent's lock, see it on.
        AutoMode = true;
        UISlotController.instance.Spin();
    }
    #region unity methods
    void Awake () {
        instance = this;


        widgets = gameObject.GetComponentsInChildren<UIWidget>();

        UISlotController.OnSpinCancelEvent += OnSpinCancelEvent;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnStopEvent += OnStopEvent;
        UISlotController.OnCanStopEvent += OnCanStopEvent;
    }

    private void OnSpinEvent()
    {
        if (AutoMode)
        {
            LockWidgets(true);
        }
    }

    private void OnSpinCancelEvent()
    {
        isStopButton = false;

        LockWidgets(false);
    }

    private void OnStopEvent()
    {
        // In auto mode the button stays locked between spins; in manual mode it is unlocked and
        // relabelled.
        LockWidgets(m_autoMode);

        if (!m_autoMode)
        {
            labelHold.text = "HOLD FOR AUTO";
            labelSpin.text = "SPIN";
        }

        isStopButton = false;
    }

    private void OnCanStopEvent()
    {
        float speed = PlayerPrefs.GetFloat("SPEED", 0.5f);
        // In auto mode SetAutoSpinMode already shows the speed and STOP, so only manual spins are
        // relabelled here.
        if (!m_autoMode)
        {
            labelHold.text = "Speed: " + (speed == 0.5f ? "Fast" : speed < 0.5f ? "Normal" : "Faster");
            labelSpin.text = "STOP";
        }

        LockWidgets(false);

        isStopButton = true;
    }

    private void OnClick()
    {
        if (isStopButton)
        {
            // Stopping during auto spin also ends auto mode.
            if (m_autoMode) {
                // if auto spin mode is enabled and pressed stop
                AutoMode = false;

            }
            UISlotController.instance.Stop();

            LockWidgets(true);

        }
        else
        {

            // Marks the next click as a stop. The lock holds until the controller raises its
            // can-stop or cancel event.
            isStopButton = true;

            LockWidgets(true);
            //lock widgets on spin button
            //send event to spin barabans

            UISlotController.instance.Spin();
        }
    }

    private void LockWidgets(bool _lock)
    {
        if (_lock)
        {
			button.GetComponent<Collider> ().enabled = false;
            // In auto mode the collider is still disabled, but the button is not set Disabled and
            // its children stay white, so it looks active while ignoring clicks.
            if (!m_autoMode)
			    button.SetState(UIButtonColor.State.Disabled, true);

            Color _color = m_autoMode ? Color.white : Color.gray;
            foreach (Transform child in button.transform)
            {
                UIWidget wid = null;
                // The assignment sits inside the condition: a child without a UIWidget yields null
                // and is skipped.
                if (wid = child.GetComponent<UIWidget>())
                    wid.color = _color;
            }
        }
        else
        {
			button.GetComponent<Collider> ().enabled = true;
			button.SetState(UIButtonColor.State.Normal, true);

            foreach (Transform child in button.transform)
            {
                UIWidget wid = null;
                if (wid = child.GetComponent<UIWidget>())
                    wid.color = Color.white;
            }
        }
    }

    void OnDestroy()
    {
        UISlotController.OnSpinCancelEvent -= OnSpinCancelEvent;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnStopEvent -= OnStopEvent;
        UISlotController.OnCanStopEvent -= OnCanStopEvent;
    }
    #endregion
}
