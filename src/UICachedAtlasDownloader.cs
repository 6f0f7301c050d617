/*
 * Loads the named atlas through ResourcesDownloader and, once it arrives, assigns it and
 * sprite_name to the UISprite on the same object, then rebuilds any sprite animation list. Both
 * names must be set or nothing is requested. Download re-runs Awake after the fields change.
 */
using System;
using UnityEngine;

public class UICachedAtlasDownloader : MonoBehaviour
{
	public string atlas_name = string.Empty;
	public string sprite_name = string.Empty;
	public bool use_pixel_perfect = false;

	void Awake()
	{
		if (atlas_name != string.Empty && sprite_name != string.Empty)
		{
			ResourcesDownloader.Download(atlas_name, EResourceType.atlas, OnDownload);
		}
	}

	internal void Download ()
	{
		Awake();
	}

	void OnDownload(object sender, EventArgs e)
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		if (sprite != null && sender != null)
		{
			sprite.atlas = (UIAtlas) sender;
			sprite.spriteName = sprite_name;
			if (use_pixel_perfect)
			{
				sprite.MakePixelPerfect();
			}
			if (sprite.GetComponent<UISpriteAnimation>() != null)
			{
				sprite.GetComponent<UISpriteAnimation>().RebuildSpriteList();
			}
		}
	}
}
