/*
 * Forwards BuildAtlas to every AutoChanger in the atlases array, in order.
 */
using UnityEngine;

public class AutoChangeAll : AutoChanger
{
	public AutoChanger[] atlases;

	public override void BuildAtlas ()
	{
		foreach (AutoChanger item in atlases) {
			item.BuildAtlas();
		}
	}
}
