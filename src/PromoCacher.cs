/*
 * Fetches the promo list (a JSON array of name, image, link, package, new, type), splits it into
 * PromoController's promos (type "promo") and developer apps (the rest), and caches each image as
 * PromoController.FullPath + "<n>__<name>" + Extension, replacing the earlier cache. PlayerPrefs
 * under that file name keep "<escaped store link> <is new> <package> <type>", the order PromoItem
 * reads back. When all is stored it sets the request size, the next fetch time and the new-apps
 * flag, raises OnPromoReady and destroys its object; a failed download logs and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using OnePF;
using UnityEngine;

public class PromoCacher : MonoBehaviour
{
	public static event Action OnPromoReady;

	public void Cache(string url)
	{
		StartCoroutine(Download(url));
	}

	private IEnumerator Download(string url)
	{
		WWW list = new WWW(url);
		yield return list;
		if (list.error != null)
		{
			Failed(url, list.error);
			yield break;
		}
		JSON[] items = JSON.ParseArray(list.text);
		List<JSON> promos = new List<JSON>();
		List<JSON> apps = new List<JSON>();
		bool has_new = false;

		foreach (string old_file in Directory.GetFiles(PromoController.FullPath, "*" + PromoController.Extension))
		{
			File.Delete(old_file);
		}
		for (int n = 0; n < items.Length; n++)
		{
			JSON item = items[n];
			string image = item.ToString("image");
			if (image.IndexOf('/') < 0)
			{
				image = url.Substring(0, url.LastIndexOf('/') + 1) + image;
			}
			WWW image_www = new WWW(image);
			yield return image_www;
			if (image_www.error != null)
			{
				Failed(image, image_www.error);
				yield break;
			}
			string file_name = n + "__" + item.ToString("name") + PromoController.Extension;
			File.WriteAllBytes(PromoController.FullPath + file_name, image_www.bytes);

			string type = item.ToString("type");
			bool is_new = item.ToBoolean("new");
			PlayerPrefs.SetString(file_name, WWW.EscapeURL(item.ToString("link")) + " " + is_new + " " + item.ToString("package") + " " + type);
			(type == "promo" ? promos : apps).Add(item);
			has_new |= is_new;
		}
		PromoController.promos_array = promos.ToArray();
		PromoController.dev_apps_array = apps.ToArray();
		PlayerPrefs.SetInt(PromoController.REQUEST_SIZE_KEY, items.Length);
		PlayerPrefs.SetString(PromoController.TIMER_KEY, DateTime.Now.AddHours(PromoController.PROMO_HOURS).ToBinary().ToString());
		PlayerPrefs.SetInt(PromoController.HAS_NEW_APPS, has_new ? 1 : 0);
		PlayerPrefs.Save();
		if (OnPromoReady != null)
		{
			OnPromoReady();
		}
		Destroy(gameObject);
	}

	private void Failed(string url, string error)
	{
		Debug.LogError("Promo download failed: " + url + " " + error);
		Destroy(gameObject);
	}
}
