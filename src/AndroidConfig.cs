/*
 * Queries Android through Unity's Java bridge, mostly starting from the current UnityPlayer
 * activity. It launches another installed app, lists installed package names, reads the active
 * network, tells large screens apart and encrypts the device identifier with a password. Network
 * info is fetched fresh on every call, while the screen configuration is fetched once and cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidConfig{
	
	AndroidJavaClass Intent = new AndroidJavaClass("android.content.Intent");
	AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");
	AndroidJavaObject mConfig; 
	AndroidJavaObject mNetworkInfo;
	AndroidJavaClass configClass;
	AndroidJavaClass contextClass;
	AndroidJavaObject intent;
	public AndroidConfig(){}
	
	/// <summary>
	/// Asks the package manager for the package's launch intent and starts it from the Unity
	/// activity.
	/// </summary>
	public void LaunchApp(string packageName){
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
		
		currentActivity.Call("startActivity", intent);
	}
	
	public List<string> ListAppsOnDeviceFromList(){ 
		List<string> gamesInstalled = new List<string>();
		
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		// getInstalledApplications with flag 0 returns a Java List of ApplicationInfo, and toArray
		// turns it into an array the bridge hands back as AndroidJavaObject[]. Every installed
		// package name is returned, unfiltered.
		AndroidJavaObject[] list = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0).Call<AndroidJavaObject[]>("toArray");         
		
		
		
		foreach (AndroidJavaObject app in list){
				gamesInstalled.Add(app.Get<string>("packageName"));
		} 
		
		return gamesInstalled;
	} 
	/// <summary>
	/// Looks up the ConnectivityManager and its active NetworkInfo and stores it in mNetworkInfo.
	/// It returns that network's type name, or an empty string when no network is active.
	/// </summary>
	public string getNetworkTypeName() {
		if (contextClass == null)
			contextClass = new AndroidJavaClass("android.content.Context");
		using (AndroidJavaObject unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")) {
			mNetworkInfo = unityActivity.Call<AndroidJavaObject>("getSystemService", contextClass.GetStatic<string>("CONNECTIVITY_SERVICE"))
				.Call<AndroidJavaObject>("getActiveNetworkInfo");
		}
		return mNetworkInfo != null ? mNetworkInfo.Call<string>("getTypeName") : string.Empty;
	}
	public bool isConnected() {
		if (contextClass == null)
			contextClass = new AndroidJavaClass("android.content.Context");
		using (AndroidJavaObject unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")) {
			mNetworkInfo = unityActivity.Call<AndroidJavaObject>("getSystemService", contextClass.GetStatic<string>("CONNECTIVITY_SERVICE"))
				.Call<AndroidJavaObject>("getActiveNetworkInfo");
		}
		return (mNetworkInfo != null && mNetworkInfo.Call<bool>("isConnected"));
	}
	/// <summary>
	/// Masks the size bits of screenLayout and treats a size of large or bigger as a tablet. The
	/// configuration is read only on the first call and reused afterwards.
	/// </summary>
	public bool isTablet() {
		if (configClass == null)
			configClass = new AndroidJavaClass("android.content.res.Configuration");
		if (mConfig == null) {
			using (AndroidJavaObject unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")) {
				mConfig = unityActivity.Call<AndroidJavaObject>("getResources")
					.Call<AndroidJavaObject>("getConfiguration");
			}
		}
		return (mConfig.Get<int>("screenLayout") & configClass.GetStatic<int>("SCREENLAYOUT_SIZE_MASK")) >= configClass.GetStatic<int>("SCREENLAYOUT_SIZE_LARGE");
	}
	/// <summary>
	/// Encrypts Unity's device unique identifier with the given password through StringCipher.
	/// </summary>
	public string getEncryptedUserId(string password){
		string userId = SystemInfo.deviceUniqueIdentifier;
		return StringCipher.Encrypt(userId,password);
	}
}
