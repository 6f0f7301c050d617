/*
 * Loads a texture by name through ResourcesDownloader, also in edit mode, and shows it on the
 * UITexture of the same object through a new material. The transparent flag picks a transparent or
 * an opaque unlit shader. OnDestroy destroys that material and, when unload_on_destroy is set,
 * releases the cache entry.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UITextureDownloader : MonoBehaviour
{
	public string texture_name = string.Empty;
	private string fool_name = string.Empty;

	public bool use_pixel_perfect = false;
	public bool unload_on_destroy = true;
	public bool use_transition = false;
	public bool transparent = false;
	public bool in_theme;

	void Awake()
	{
		if (texture_name != string.Empty)
		{
			// The name is copied so that OnDestroy unloads the texture that was actually
			// requested.
			fool_name = texture_name;
			ResourcesDownloader.Download(fool_name, EResourceType.texture, OnDownload);
		}
	}

	internal void Download ()
	{
		Awake();
	}

	void OnDownload(object sender, EventArgs e)
	{
		if (sender != null)
		{
			UITexture sprite = gameObject.GetComponent<UITexture>();

			if (sprite != null)
			{
				sprite.material = new Material(Shader.Find(transparent? "Unlit/Transparent Colored" : "Unlit/Texture"));
				sprite.material.mainTexture = (Texture2D) sender;
				if (use_pixel_perfect)
				{
					sprite.MakePixelPerfect();
				}
			}
		}
		if (use_transition)
		{
			Transition.Set(false);
		}
	}

	void OnDestroy()
	{
		UITexture sprite = gameObject.GetComponent<UITexture>();
		
		if (sprite != null)
		{
			DestroyImmediate(sprite.material);
		}

		if (unload_on_destroy)
		{
			ResourcesDownloader.Unload(fool_name, EResourceType.texture);
		}
	}
}
