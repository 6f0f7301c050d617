/*
 * Swaps one symbol into fixed positions on chosen reels and can put the old symbols back, editing
 * each BarabanInfo.marks array in place.
 */
using UnityEngine;
using OnePF;
using System.Collections.Generic;

public class ReplaceInfo
{
	public class BarabanReplaceInfo
	{
		public Dictionary<int,int> original = new Dictionary<int, int>();
		public Dictionary<int,int> replacement = new Dictionary<int, int>();
	}
	public int mark_id;
	public EExtraMarkType markType;
	public Dictionary <int, BarabanReplaceInfo> replaces = new Dictionary<int, BarabanReplaceInfo>();
	
	/// <summary>
	/// The originals are copied from the reels' current marks, so this must run before any
	/// replacement is applied. A repeated position or reel id makes Dictionary.Add throw.
	/// </summary>
	public ReplaceInfo (JSON json, Dictionary<int,BarabanInfo> barabans, Dictionary<int,MarkInfo> marks_info)
	{
		mark_id = json.ToInt ("id");
		markType = marks_info[mark_id].markType;
		JSON[] _jsons = json.ToArray<JSON> ("barabans");
		for (int i = 0; i < _jsons.Length; i++) {
			int _id = _jsons[i].ToInt ("baraban_id");
			int[] _marks = _jsons[i].ToArray<int> ("marks");
			BarabanReplaceInfo bri = new BarabanReplaceInfo();
			for (int j=0;j<_marks.Length;j++)
			{
				bri.original.Add(_marks[j],barabans[_id].marks[_marks[j]]);
				bri.replacement.Add (_marks[j],mark_id);
			}
			replaces.Add (_id,bri);
		}
	}
	
	/// <summary>
	/// A positive count writes mark_id into every recorded position; a count of zero or less
	/// restores the recorded originals.
	/// </summary>
	public void MakeReplace (Dictionary<int,BarabanInfo> barabans, int count)
	{
		foreach (KeyValuePair<int,BarabanReplaceInfo> _barabanReplace in replaces) {
			if (count > 0) {
				foreach (KeyValuePair<int,int> _cell in _barabanReplace.Value.replacement) {
					barabans[_barabanReplace.Key].marks[_cell.Key] = _cell.Value;
				}

			} else {
				foreach (KeyValuePair<int,int> _cell in _barabanReplace.Value.original) {
					barabans[_barabanReplace.Key].marks[_cell.Key] = _cell.Value;
				}
			}
		}
	}
}
