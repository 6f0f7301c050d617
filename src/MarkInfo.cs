/*
 * One reel symbol read from JSON, with its atlas, optional animation, win multipliers and
 * insertion chance. A missing extra or chance field keeps its default.
 */
using UnityEngine;
using OnePF;
using System;

[System.Serializable]
public class MarkInfo
{
	public int id;
	public string spriteName = string.Empty;
	public UIAtlas spriteAtlas;
	public string atlas_name = string.Empty;
	public AnimationInfo animationInfo;
	public RationInfo rationInfo;
	public EExtraMarkType markType; 
	public float chance;

	public MarkInfo (JSON json)
	{
		id = json.ToInt ("id");
		spriteName = json.ToString ("name");
		atlas_name = json.ToString ("atlas");
		if (json.fields.ContainsKey ("extra"))
			markType = (EExtraMarkType)Enum.Parse(typeof(EExtraMarkType),json.ToString("extra"),true);
		if (json.fields.ContainsKey ("chance"))
			chance = json.ToFloat ("chance");
	}

	public bool have_animation { get { return !(animationInfo == null); } }

	/// <summary>
	/// Passes when a roll from 0 to 1 is at most chance, so a chance of 1 or more always passes.
	/// </summary>
	public bool CanInsert ()
	{
		return UnityEngine.Random.Range (0f, 1f) <= chance;
	}

	System.Action OnEndInit;
	/// <summary>
	/// Only the latest callback is kept. The callback runs after every download reply, even one
	/// that is not a UIAtlas, but the animation's atlas download starts only for a UIAtlas reply.
	/// </summary>
	public void DownloadAtlas (System.Action OnEndInit)
	{
		this.OnEndInit = OnEndInit;
		ResourcesDownloader.Download (GetAtlasName (), EResourceType.atlas, OnAtlasDownloaded);
	}
	
	void OnAtlasDownloaded (object sender, System.EventArgs e)
	{
		if (sender is UIAtlas) {
			if (((UIAtlas)sender).name == GetAtlasName ()) {
				spriteAtlas = ((UIAtlas)sender);
			}
			if (have_animation) animationInfo.DownloadAtlas ();
		}
		if (OnEndInit != null) OnEndInit ();
	}

	string GetAtlasName ()
	{
		return atlas_name;
	}

	public void SetAtlas ()
	{
		spriteAtlas = UISlotController.instance.marksAtlas;
		if (have_animation) animationInfo.SetAtlas ();
	}
}
