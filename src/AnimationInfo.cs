/*
 * Holds one symbol animation read from JSON and resolves its atlas. It gets the atlas either by
 * download or by taking one of three atlases already held by the slot controller.
 */
using UnityEngine;
using OnePF;
using System;

public class AnimationInfo {

	public int id;
	public string sprite = string.Empty;
	public string atlas_name = string.Empty;
	public string prefix = string.Empty;
	public UIAtlas atlas;
	public float dy;

	public AnimationInfo(JSON json){
		id = json.ToInt ("id");
		sprite = json.ToString ("sprite");
		atlas_name = json.ToString ("atlas");
		prefix = json.ToString ("prefix");
	}


	/// <summary>
	/// Nothing is requested when no atlas name was given, and the callback keeps only a UIAtlas
	/// whose name equals atlas_name.
	/// </summary>
	public void DownloadAtlas ()
	{
		if (atlas_name != string.Empty) {
			ResourcesDownloader.Download (atlas_name, EResourceType.atlas, OnAtlasDownloaded);
		}
	}

	void OnAtlasDownloaded (object sender, System.EventArgs e)
	{
		if (sender is UIAtlas) {
			if (((UIAtlas)sender).name == atlas_name) {
				atlas = ((UIAtlas)sender);
			}
		}
	}

	/// <summary>
	/// For the three known atlas names, this also sets dy to the configured label shift plus 49;
	/// any other name leaves atlas and dy unchanged.
	/// </summary>
	public void SetAtlas ()
	{
		switch (atlas_name) {
		case "AnimBonusAtlas":
			atlas = UISlotController.instance.bonusAtlas;
			dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49f;
			break;
		case "AnimScatterAtlas":
			atlas = UISlotController.instance.scatAtlas;
			dy =  float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49f;
			break;
		case "AnimWildAtlas":
			atlas = UISlotController.instance.wildAtlas;
			dy =  float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49f;
			break;
		
		}
	}
}
