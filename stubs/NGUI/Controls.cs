// Stands in for NGUI: root, grid, buttons, toggles, slider, popup list, scroll view, camera and event delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 100f;

	// Stacks the active children top-down, one cell apart, in the Update after repositionNow is set.
	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		int i = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(0f, -cellHeight * i++, child.localPosition.z);
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Disabled }

	public State state;

	public void SetState(State state, bool instant)
	{
		this.state = state;
	}
}

public class UIButton : UIButtonColor
{
	// Follows the collider: a button without an enabled collider takes no clicks.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c != null && c.enabled; }
		set
		{
			Collider c = GetComponent<Collider>();
			if (c == null || value == c.enabled)
				return;
			c.enabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value;

	public void Set(bool state, bool notify)
	{
		value = state;
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked;
	public bool isChecked;

	void Start()
	{
		isChecked = startsChecked;
	}
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	// Setting another value makes this list the current one and runs onChange.
	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
				return;
			mValue = value;
			current = this;
			EventDelegate.Execute(onChange);
		}
	}

	public void Clear()
	{
		items.Clear();
	}
}

public class UIScrollView : MonoBehaviour
{
	// Moves the panel sideways by delta.
	public void Scroll(float delta)
	{
		transform.localPosition += new Vector3(delta, 0f, 0f);
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Camera mainCamera;

	public LayerMask eventReceiverMask;

	void Awake()
	{
		currentCamera = mainCamera = GetComponent<Camera>();
	}
}

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
			mCallback();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
			list[i].Execute();
	}
}
