/*
 * Fills the UIAtlas on its own GameObject with a downloaded atlas's material and sprite list, also
 * in edit mode, so sprites referencing that atlas show the loaded content. OnDestroy clears the
 * material and releases the cache entry.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UIAtlasDownloader : MonoBehaviour
{
	public string atlas_name = string.Empty;
	public bool in_theme = false;
	public UIAtlas find_atlas;
	public UIAtlas replace_atlas;

	void Awake()
	{
		ResourcesDownloader.Download(this.atlas_name, EResourceType.atlas, OnDownload);
	}

	public void Replace()
	{
		if (find_atlas == null || replace_atlas == null)
			return;
		
		// Points every scene sprite that uses find_atlas at replace_atlas; does nothing unless
		// both are set.
		var sprites = (UISprite[]) FindSceneObjectsOfType(typeof(UISprite));

		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i].atlas == find_atlas)
			{
				sprites[i].atlas = replace_atlas;
			}	
		}
	}

	void OnDownload(object sender, EventArgs e)
	{

		if (sender != null)
		{
			UIAtlas atlas = gameObject.GetComponent<UIAtlas>();

			UIAtlas new_atlas = (UIAtlas) sender;
			atlas.spriteMaterial = new_atlas.spriteMaterial;
			atlas.spriteList = new_atlas.spriteList;

			atlas = (UIAtlas) sender;
		}
	}

	void OnDestroy()
	{
		UIAtlas atlas = gameObject.GetComponent<UIAtlas>();
		if (atlas != null)
		{
			string resName = atlas_name;
			atlas.spriteMaterial.mainTexture = null;
			atlas.spriteMaterial = null;
			atlas = null;
			
			ResourcesDownloader.Unload(resName, EResourceType.atlas);
		}
	}
}
