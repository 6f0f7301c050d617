/*
 * Win multipliers by depth, read from JSON; a depth at or past the array length gives 0.
 */
using UnityEngine;
using OnePF;

public class RationInfo
{
	public int id;
	public int[] ration = new int[0];
	public RationInfo (JSON json)
	{
		id = json.ToInt ("id");
		ration = json.ToArray<int> ("ration");
	}

	public float GetRation (int deep)
	{
		float ret = 0f;
		if ( deep < ration.Length )
			ret = ration[deep];
		return ret;
	}
}
