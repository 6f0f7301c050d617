/*
 * Fetches an image from a URL with WWW on a throwaway GameObject that destroys itself after one
 * download. The callback's sender is the Texture2D on success. It is the boxed value false on an
 * empty address or a load error, so callers must check the sender's type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Collections;

public class WebTextureDownloader: MonoBehaviour
{
	public static void Download(string img, EventHandler callback)
	{
		if (string.IsNullOrEmpty(img))
		{
			if (callback != null)
				callback(false, null);
			return;
		}
		var go = new GameObject("Web Downloader");
		var downloader = go.AddComponent <WebTextureDownloader>();
		downloader.StartDownload(img, callback);
	}

	public void StartDownload(string img, EventHandler callback)
	{
		StartCoroutine(StartDownloadImg(img, callback));
	}

	System.Collections.IEnumerator StartDownloadImg(string img, EventHandler callback)
	{
		var w = new WWW(img);
		yield return w;
		if (w.error == null && w.texture != null)
		{
			if (callback != null)
				callback(w.texture, null);
		}
		else
		{
			if (callback != null)
				callback(false, null);
			Debug.Log("Error load texture - " + w.error);
		}
		if (w != null) w.Dispose();
		Destroy(gameObject);
		yield return 0;
	}
}
