/*
 * Requests an atlas from ResourcesDownloader. When a callback arrives with one, it assigns the
 * atlas and sprite_name to the UISprite on the same object, optionally resizing the sprite
 * pixel-perfect.
 */
using System;
using UnityEngine;

public class UIThemeAtlasDownloader : MonoBehaviour
{
	
	public string sprite_name = string.Empty;
	public bool use_pixel_perfect = false;
	
	void Awake()
	{
		ResourcesDownloader.Download(string.Empty, EResourceType.atlas, OnDownload);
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
		}
	}
}
