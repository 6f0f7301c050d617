/*
 * Disables a spin button during a spin and re-enables it on stop or cancel, with two optional
 * holds. With lock_on_free_spins set, the button stays locked while free spins remain; with
 * lock_on_auto_spins set, unlocking is refused while auto mode is on. LockWidgets checks both
 * holds before the same-state guard, then toggles the collider, the button state and the child
 * tints.
 */
using UnityEngine;

public class UISpinButtonLocker : MonoBehaviour
{
	public bool lock_on_free_spins;
	public bool lock_on_auto_spins;
	public UIButton button;
	private bool is_locked, is_locked_free_spins, is_locked_auto_spins;

	void Awake()
	{
		Player.onFreeSpinCountChanged += OnFreeSpin;
		UISlotController.OnSpinEvent += Lock;
		UISlotController.OnStopEvent += Unlock;
		UISlotController.OnSpinCancelEvent += Unlock;
		UISpinButton.OnAutoSpinModeEvent += this.OnAutoSpin;
	}

	void OnFreeSpin(int count, bool start)
	{
		// The free-spin hold follows the count directly, so a count of 0 releases the hold and
		// tries to unlock in the same call.
		bool lock_on_freespin = count > 0;
		if(!lock_on_free_spins)
			return;
		is_locked_free_spins = lock_on_freespin;
		LockWidgets(lock_on_freespin);
	}

	void OnAutoSpin(bool autoSpin)
	{
		// Only records the auto-spin hold; the button changes state at the next spin, stop or
		// cancel event.
		if(lock_on_auto_spins)
			is_locked_auto_spins = autoSpin;
	}

	void Lock()
	{
		LockWidgets(true);
	}

	void Unlock()
	{
		LockWidgets(false);
	}

	void LockWidgets(bool _lock)
	{
		if (lock_on_auto_spins && is_locked_auto_spins && !_lock) 
			return;
		if (lock_on_free_spins && !_lock && is_locked_free_spins)
			return;
		if (_lock && is_locked ||
			!_lock && !is_locked)
			return;
		is_locked = _lock;
		
		if(is_locked)
		{
			button.GetComponent<Collider>().enabled = false;
			button.SetState(UIButtonColor.State.Disabled, true);
			foreach(Transform child in button.transform)
			{
				UIWidget wdgt = child.GetComponent<UIWidget>();
				if(wdgt)
				{
					// Widgets with zero alpha stay invisible instead of being tinted.
					if(wdgt.color.a > 0)
						wdgt.color = Color.gray;
				}
			}
		} else {
			button.GetComponent<Collider>().enabled = true;
			button.SetState(UIButtonColor.State.Normal, true);
			foreach(Transform child in button.transform)
			{
				UIWidget wdgt = child.GetComponent<UIWidget>();
				if(wdgt)
				{
					if(wdgt.color.a > 0)
						wdgt.color = Color.white;
				}
			}
		}
	}

	void OnDestroy()
	{
		Player.onFreeSpinCountChanged -= OnFreeSpin;
		UISlotController.OnSpinEvent -= Lock;
		UISlotController.OnStopEvent -= Unlock;
		UISlotController.OnSpinCancelEvent -= Unlock;
		UISpinButton.OnAutoSpinModeEvent -= this.OnAutoSpin;
	}
}
