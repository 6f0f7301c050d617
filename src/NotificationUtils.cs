/*
 * Schedules a local reminder for the next free coin bonus when the app quits, and cancels it when
 * this component starts. Both go through static calls to a Java notification class created in
 * Awake. A static flag lets StartNotification schedule only once per process. OpenInMarket,
 * getPackageName and getVersionCode are standalone helpers.
 */
using System;
using UnityEngine;

public class NotificationUtils : MonoBehaviour
{
	private static bool notificationAdded = false;

	private static AndroidJavaClass _utils;

	private void Awake()
	{
		_utils = new AndroidJavaClass("net.agasper.unitynotification.UnityNotificationManager");
	}

	private void Start()
	{
		RemoveNotification();
	}

	private void OnApplicationQuit()
	{
		StartNotification();
	}

	public static void StartNotification()
	{
		if (notificationAdded)
		{
			return;
		}
		notificationAdded = true;
		Player player = World.player;
		string message = Localization.Get("text_notification_bonus").Replace("&value", string.Format("{0:0}", player.get_bonus_coins()));
		// The delay is the whole number of seconds until the next bonus, e.g. two hours ahead
		// gives 7200; AddNotification turns it into milliseconds.
		AddNotification((long)player.get_next_bonus_time().Subtract(DateTime.Now).TotalSeconds, GameConfData.Instance.m_AppName, message, default(Color32), sound: true, vibrate: true, lights: true, "app_icon");
	}

	public static void RemoveNotification()
	{
		if (_utils != null)
		{
			_utils.CallStatic("CancelNotification", 1);
		}
	}

	public static void AddNotification(long afterSeconds, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
	{
		if (_utils != null)
		{
			// The color is packed as red*65536 + green*256 + blue, e.g. (255, 128, 0) gives
			// 16744448. This call and CancelNotification both use id 1. If Awake has not run,
			// _utils is null and nothing is sent.
			_utils.CallStatic("SetNotification", 1, afterSeconds * 1000, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b);
		}
	}

	public static void OpenInMarket(string packageName)
	{
		try
		{
			Application.OpenURL("market://details?id=" + packageName);
		}
		catch (Exception)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
		}
	}

	public static string getPackageName()
	{
		return GameConfData.Instance.m_BundleAndroid;
	}

	public static string getVersionCode()
	{
		using AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayerNativeActivity");
		return activityClass.CallStatic<string>("getMyVersionCode");
	}
}
