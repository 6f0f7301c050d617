using System;
using System.Collections.Generic;
using DTO;
using UnityEngine;

/// <summary>
/// Opens windows from their prefabs under the UI root, keeps the open ones (the last is on top) and
/// a list of windows queued to be shown one after another.
/// </summary>
public static class WindowManager
{
	private static List<WindowBase> windows = new List<WindowBase>();

	private static Queue<KeyValuePair<WindowData, Action<WindowData>>> show_list = new Queue<KeyValuePair<WindowData, Action<WindowData>>>();

	public static int WindowsCountInList
	{
		get { return show_list.Count; }
	}

	public static void show_window(EGameWindow window, object init_params = null, Action<WindowData> on_close = null)
	{
		open_window(window, init_params, on_close);
	}

	public static void add_window_to_show_list(EGameWindow window, object init_params, Action<WindowData> on_close)
	{
		show_list.Enqueue(new KeyValuePair<WindowData, Action<WindowData>>(new WindowData { type = window, parameters = init_params }, on_close));
	}

	/// <summary>
	/// Shows the queued windows one after another and calls on_close_all when the last has closed.
	/// </summary>
	public static void show_windows_list(Action on_close_all)
	{
		while (show_list.Count > 0)
		{
			KeyValuePair<WindowData, Action<WindowData>> next = show_list.Dequeue();
			Action<WindowData> on_close = data =>
			{
				if (next.Value != null)
				{
					next.Value(data);
				}
				show_windows_list(on_close_all);
			};
			if (open_window(next.Key.type, next.Key.parameters, on_close))
			{
				return;
			}
		}
		if (on_close_all != null)
		{
			on_close_all();
		}
	}

	public static int count_window_in_list()
	{
		windows.RemoveAll(w => w == null);
		return windows.Count;
	}

	public static void press_back()
	{
		windows[windows.Count - 1].OnBack();
	}

	public static void OnWindowClose(WindowBase window)
	{
		windows.Remove(window);
	}

	/// <summary>
	/// False when a window of this type is open already and may be only one.
	/// </summary>
	private static bool open_window(EGameWindow type, object init_params, Action<WindowData> on_close)
	{
		GameObject prefab = ResourcesManager.instance.LoadPrefab(type.ToString());
		windows.RemoveAll(w => w == null);
		if (prefab.GetComponent<WindowBase>().OnlyOneInList() && windows.Exists(w => w.windowData.type == type))
		{
			return false;
		}
		GameObject go = UnityEngine.Object.Instantiate<GameObject>(prefab);
		go.transform.parent = ScreenManager.get_root().transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		WindowBase window = go.GetComponent<WindowBase>();
		window.windowData = new WindowData { type = type, parameters = init_params };
		window.OnWindowCloseAction = on_close;
		windows.Add(window);
		window.Init(init_params);
		window.show();
		return true;
	}
}
