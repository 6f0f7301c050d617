/*
 * The slot machine's data and spins. Reads the "slot" resource (JSON): thresholds megawin, bigwin
 * and feedback (multiples of the total bet), "barabans" (BarabanInfo), "marks" (MarkInfo, each with
 * its "ration" and an optional "animation" object), "lines" (LineInfo by id) and "replaces"
 * (ReplaceInfo, one per extra mark). Spin picks each reel's visible marks from its strip at random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

public class SlotModel
{
	public float megawin;
	public float bigwin;
	public float feedback;
	public Dictionary<int, LineInfo> lines_info = new Dictionary<int, LineInfo>();

	private Dictionary<int, BarabanInfo> barabans_info = new Dictionary<int, BarabanInfo>();
	private Dictionary<int, MarkInfo> marks_info = new Dictionary<int, MarkInfo>();
	private List<ReplaceInfo> replaces_info = new List<ReplaceInfo>();
	private SpinResult spin_result;

	public SlotModel()
	{
		TextAsset data = (TextAsset)Resources.Load("slot", typeof(TextAsset));
		JSON json = new JSON(data.text);

		megawin = json.ToFloat("megawin");
		bigwin = json.ToFloat("bigwin");
		feedback = json.ToFloat("feedback");

		foreach (JSON item in json.ToArray<JSON>("barabans"))
		{
			BarabanInfo baraban = new BarabanInfo();
			baraban.Parse(item);
			barabans_info.Add(baraban.id, baraban);
		}

		foreach (JSON item in json.ToArray<JSON>("marks"))
		{
			MarkInfo mark = new MarkInfo(item);
			mark.rationInfo = new RationInfo(item);
			if (item.fields.ContainsKey("animation"))
				mark.animationInfo = new AnimationInfo((JSON)item.fields["animation"]);
			marks_info.Add(mark.id, mark);
		}

		foreach (JSON item in json.ToArray<JSON>("lines"))
		{
			LineInfo line = new LineInfo(item);
			lines_info.Add(line.id, line);
		}

		foreach (JSON item in json.ToArray<JSON>("replaces"))
		{
			replaces_info.Add(new ReplaceInfo(item, barabans_info, marks_info));
		}
	}

	/// <summary>
	/// Calls on_inited once every mark has its atlas; each mark counts once, when its atlas has
	/// arrived.
	/// </summary>
	public void InitAtlases(Action on_inited)
	{
		List<MarkInfo> waiting = new List<MarkInfo>(marks_info.Values);
		foreach (MarkInfo mark in marks_info.Values)
		{
			mark.DownloadAtlas(delegate()
			{
				if (mark.spriteAtlas != null && waiting.Remove(mark) && waiting.Count == 0)
					on_inited();
			});
		}
	}

	public void GenerateBarabans(UISlotController controller)
	{
		List<UIBaraban> barabans = new List<UIBaraban>();
		foreach (BarabanInfo info in barabans_info.Values)
		{
			barabans.Add(UIBarabanTools.GenerateBaraban(info, controller, GetMarks(info.GetRandomRange(info.marks_on_screen + 1))));
		}
		controller.barabans = barabans.ToArray();
	}

	public void checkExtra(EExtraMarkType markType, int count)
	{
		foreach (ReplaceInfo replace in replaces_info)
		{
			if (replace.markType == markType)
				replace.MakeReplace(barabans_info, count);
		}
	}

	public void Spin(float bet, int lines, UIBaraban[] barabans, float speed)
	{
		Dictionary<int, MarkInfo[]> table = new Dictionary<int, MarkInfo[]>();
		for (int i = 0; i < barabans.Length; i++)
		{
			BarabanInfo info = barabans_info[barabans[i].id];
			List<MarkInfo> result = GetMarks(info.GetRandomRange(info.marks_on_screen));
			table.Add(i, result.ToArray());
			barabans[i].Spin(GetMarks(info.marks), result, speed);
		}
		spin_result = new SpinResult(bet, lines, table, lines_info);
	}

	public void Stop(UIBaraban[] barabans)
	{
		foreach (UIBaraban baraban in barabans)
		{
			baraban.Stop();
		}
	}

	public SpinResult GetSpinResult()
	{
		return spin_result;
	}

	private List<MarkInfo> GetMarks(int[] ids)
	{
		List<MarkInfo> marks = new List<MarkInfo>();
		foreach (int id in ids)
		{
			marks.Add(marks_info[id]);
		}
		return marks;
	}
}
