/*
 * Greys out and disables a button while the card game reveals a card, driven by the reveal start
 * and finish events of Window_GameCard. LockWidgets ignores a request for the state it already
 * holds, then toggles the button's collider and state and tints its direct child widgets gray or
 * white.
 */
using System.Collections;
using UnityEngine;

public class UICardsButtonLocker : MonoBehaviour
{
	public bool includeLabels;
	public BoxCollider _collider;

	UIButton button;
	bool is_locked;

	void Awake()
	{
		Window_GameCard.OnStartRevealEvent += Lock;
		Window_GameCard.OnFinishRevealEvent += Unlock;
		if (_collider == null)
			_collider = gameObject.GetComponent<BoxCollider>();
		button = GetComponent<UIButton>();
	}

	void Lock()
	{
		StartCoroutine(LockWidgets(true));
	}

	void Unlock()
	{
		StartCoroutine(LockWidgets(false));
	}

	IEnumerator LockWidgets(bool _lock)
	{
		// The coroutine has no yield after this guard, so StartCoroutine runs the whole body at
		// once, within the Lock or Unlock call.
		if (_lock && is_locked ||
			!_lock && !is_locked)
			yield break;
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
					wdgt.color = Color.white;
				}
			}
		}
	}

	void OnDestroy()
	{
		Window_GameCard.OnStartRevealEvent -= Lock;
		Window_GameCard.OnFinishRevealEvent -= Unlock;
	}
}
