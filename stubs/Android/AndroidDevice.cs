// Stand-in for the Android device behind the Java calls: a small model that tests and the example set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		public static List<string> InstalledPackages = new List<string>();
		public static string NetworkType = "WIFI";
		public static bool Connected = true;
		public static bool LargeScreen = false;
		public static int VersionCode = 1;
		// Package names launched through startActivity.
		public static List<string> StartedActivities = new List<string>();
		// Scheduled reminders; CancelNotification removes them and records the id.
		public static List<Notification> Notifications = new List<Notification>();
		public static List<int> CancelledNotifications = new List<int>();

		public record Notification(int Id, long DelaySeconds, string Title, string Message, int Color);

		public static void Reset()
		{
			InstalledPackages.Clear();
			NetworkType = "WIFI";
			Connected = true;
			LargeScreen = false;
			VersionCode = 1;
			StartedActivities.Clear();
			Notifications.Clear();
			CancelledNotifications.Clear();
		}

		// A purchase as the ad plugin hands it over; recordResolution keeps the value in its "resolution" field (Get<int>).
		public static AndroidJavaObject NewPurchase(string productId)
		{
			return new AndroidJavaObject("InAppPurchase", ("productId", productId));
		}

		const string Configuration = "android.content.res.Configuration";
		const int SizeLarge = 3, SizeNormal = 2, SizeMask = 0x0f;

		internal static object Static(string javaClass, string field)
		{
			switch (javaClass + "." + field)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
				case "android.content.Context.CONNECTIVITY_SERVICE": return "connectivity";
				case Configuration + ".SCREENLAYOUT_SIZE_MASK": return SizeMask;
				case Configuration + ".SCREENLAYOUT_SIZE_LARGE": return SizeLarge;
			}
			// Any other static field throws NotSupportedException here, while Unity's bridge reads
			// whatever field the named Java class has.
			throw new NotSupportedException("no Java answer for " + javaClass + "." + field);
		}

		internal static object Answer(AndroidJavaObject o, string method, object[] args)
		{
			switch (o.javaClass + "." + method)
			{
				case "android.app.Activity.getPackageManager":
					return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.getLaunchIntentForPackage":
					return InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent", ("package", args[0])) : null;
				case "android.app.Activity.startActivity":
					StartedActivities.Add(((AndroidJavaObject)args[0]).Get<string>("package"));
					return null;
				case "android.content.pm.PackageManager.getInstalledApplications":
					return new AndroidJavaObject("java.util.List");
				case "java.util.List.toArray":
					return InstalledPackages.Select(p => new AndroidJavaObject("android.content.pm.ApplicationInfo", ("packageName", p))).ToArray();
				case "android.app.Activity.getSystemService":
					return new AndroidJavaObject("android.net.ConnectivityManager");
				case "android.net.ConnectivityManager.getActiveNetworkInfo":
					// A snapshot of the network at the call; none while the device is offline.
					return Connected ? new AndroidJavaObject("android.net.NetworkInfo", ("typeName", NetworkType), ("connected", Connected)) : null;
				case "android.net.NetworkInfo.getTypeName":
					return o.fields["typeName"];
				case "android.net.NetworkInfo.isConnected":
					return o.fields["connected"];
				case "android.app.Activity.getResources":
					return new AndroidJavaObject("android.content.res.Resources");
				case "android.content.res.Resources.getConfiguration":
					return new AndroidJavaObject(Configuration, ("screenLayout", LargeScreen ? SizeLarge : SizeNormal));
				case "com.unity3d.player.UnityPlayerNativeActivity.getMyVersionCode":
					return VersionCode.ToString();
				case "net.agasper.unitynotification.UnityNotificationManager.SetNotification":
					// (id, delay ms, title, message, ticker, sound, vibrate, lights, big icon, small icon, colour)
					Notifications.Add(new Notification((int)args[0], (long)args[1] / 1000, (string)args[2], (string)args[3], (int)args[10]));
					return null;
				case "net.agasper.unitynotification.UnityNotificationManager.CancelNotification":
					Notifications.RemoveAll(n => n.Id == (int)args[0]);
					CancelledNotifications.Add((int)args[0]);
					return null;
				case "InAppPurchase.getProductId":
					return o.fields["productId"];
				case "InAppPurchase.recordResolution":
					o.fields["resolution"] = args[0];
					return null;
			}
			// Any call not listed above throws NotSupportedException, while Unity's bridge would
			// invoke the Java method itself.
			throw new NotSupportedException("no Java answer for " + o.javaClass + "." + method);
		}
	}
}
