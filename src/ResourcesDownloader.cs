/*
 * Loads textures, materials, UI atlases and audio clips by name and keeps them in one static cache
 * shared by every caller. Download first tries Resources synchronously. If nothing is found, it
 * creates a GameObject carrying this component, which downloads an asset bundle in a coroutine,
 * fills the entry, notifies the queued callbacks and destroys itself. Callbacks receive the loaded
 * object as sender. Unload releases an entry and asks Unity to free unused assets.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ResourcesDownloader: MonoBehaviour
{
	private static Dictionary<string, ResourceInfo> cache = new Dictionary<string, ResourceInfo>();

	#region Static Methods

	public static object GetFromCache(string res_name)
	{
		if (cache.ContainsKey(res_name))
		{
			return cache[res_name].recource;
		}
		return null;
	}
		
	public static void Download(string res_name, EResourceType res_type, EventHandler callback)
	{
		if (res_name == string.Empty)
		{
			return;
		}
		ResourceInfo res_info = null;
		
		// An entry without a resource means a load is still in flight, so the callback is queued
		// and will run from Notify.
		if (cache.ContainsKey(res_name))
		{
			if (cache[res_name].recource != null)
			{
				if (callback != null)
				callback(cache[res_name].recource, null);
			}
			else
			{
				cache[res_name].callbacks.Add(callback);
			}
			return;
		}
		
		res_info = new ResourceInfo(res_name, res_type, callback);
		// The entry is added before loading, so repeated requests made during a bundle download
		// join its callback list instead of starting another download.
		cache.Add(res_name, res_info);
		if (res_info == null)
			return;
		DownloadFromResources(res_info);
		
		if (res_info.recource == null)
		{
			var go = new GameObject(res_name + "Res Downloader");
			var downloader = go.AddComponent <ResourcesDownloader>();
			downloader.StartDownload(res_info);
		}		
	}
	
	/// <summary>
	/// On success the callback list is notified at once, before Download returns. Unknown types
	/// leave the resource null and fall through to the bundle download.
	/// </summary>
	internal static void DownloadFromResources(ResourceInfo resInfo)
	{
		switch (resInfo.type)
		{
		case EResourceType.texture:
			resInfo.recource = Resources.Load(resInfo.name, typeof (Texture2D)) as Texture2D;
			break;
		case EResourceType.material:
			resInfo.recource = Resources.Load(resInfo.name, typeof (Material)) as Material;
			break;
		case EResourceType.atlas:
			resInfo.recource = Resources.Load("Atlases/"+resInfo.name, typeof (UIAtlas)) as UIAtlas;
			break;
		case EResourceType.sound:
			resInfo.recource = Resources.Load("Music/"+resInfo.name, typeof(AudioClip)) as AudioClip;
			break;
		}

		if (resInfo.recource != null)
			resInfo.Notify();
	}

	public void StartDownload(ResourceInfo resInfo)
	{
		StartCoroutine(LoadResource(resInfo));
	}

	System.Collections.IEnumerator LoadResource(ResourceInfo resInfo)
	{
		string path = Utils.GetPath(resInfo.name);

		var w = new WWW(path);
		yield return w;

		if (w.error == null && w.assetBundle != null)
		{
			switch (resInfo.type)
			{
			case EResourceType.texture:
				resInfo.recource = w.assetBundle.LoadAsset(resInfo.name, typeof (Texture2D)) as Texture2D;
				break;
			case EResourceType.material:
				resInfo.recource = w.assetBundle.LoadAsset(resInfo.name, typeof (Material)) as Material;
				break;
			case EResourceType.atlas:
				resInfo.recource = w.assetBundle.LoadAsset(resInfo.name, typeof (UIAtlas)) as UIAtlas;
				break;
			case EResourceType.sound:
				resInfo.recource = w.assetBundle.LoadAsset(resInfo.name, typeof(AudioClip)) as AudioClip;
				break;
			}
			resInfo.Notify();

			// Unload(false) frees the bundle but keeps the objects already loaded from it.
			w.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("Error load bundle - " + w.error + "  " + resInfo.type);
			// Dropping the failed entry lets a later Download for the same name start over.
			cache.Remove(resInfo.name);
		}
		if (w != null) w.Dispose();
		
		if (Application.isPlaying)
		{
			Destroy(gameObject);
		} else
		{
			DestroyImmediate(gameObject);
		}
		
		yield return 0;
	}
		
	public static void Unload(string res_name, EResourceType res_type)
	{
		// Types other than atlas and texture are only removed from the cache; their assets are not
		// released here.
		if (cache.ContainsKey(res_name))
		{
			cache[res_name].Unload();
			cache[res_name] = null;
			cache.Remove(res_name);
			Resources.UnloadUnusedAssets(); 
		}	
	}
	
	#endregion
	
}

public class ResourceInfo
{
	public string name = string.Empty;
	public EResourceType type;
	public bool in_theme = false;

	public object recource = null;

	/// <summary>
	/// Starts with the creating caller's callback; Download appends later callers while the load is
	/// pending.
	/// </summary>
	public List<EventHandler> callbacks = new List<EventHandler>();

	public ResourceInfo(string name, EResourceType type, EventHandler callback)
	{
		this.name = name;
		this.type = type;
		callbacks.Add(callback);
	}

	public void Unload()
	{
		switch(type)
		{
		case EResourceType.atlas:
			UIAtlas atlas = (UIAtlas) recource;
			Resources.UnloadAsset(atlas.spriteMaterial.mainTexture);
			recource = null;
			break;
		case EResourceType.texture:
			Texture2D tex = (Texture2D) recource;
			Resources.UnloadAsset(tex);
			UnityEngine.Object.Destroy(tex);
			recource = null;
			break;
		}
	}

	public void Notify()
	{
		foreach (var callback in callbacks)
		{
			if (callback != null)
			callback(recource, null);
		}
	}
}
