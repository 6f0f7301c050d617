/*
 * Describes one reel, read from JSON: its mark ids in order, its rotation direction and its
 * position. The x value is scaled by the current panel width over 1006, so a 2012-wide panel
 * doubles it.
 */
using UnityEngine;
using System;
using OnePF;

public class BarabanInfo
{
	public int id;
	public int marks_on_screen;
	public int[] marks = new int[0];
	public ERotateDirection rotate_direction;
	public Vector2 pos = Vector2.zero;
		
	public BarabanInfo () { }

	public void Parse (JSON json)
	{
		id = json.ToInt ("id");
		marks_on_screen = json.ToInt ("marks_on_screen");
		rotate_direction = (ERotateDirection)Enum.Parse(typeof(ERotateDirection),json.ToString("rotation_direction"),true);
		marks = json.ToArray<int>("marks");

		float screenWidth = UISlotController.instance.gameObject.GetComponent<UIPanel>().GetViewSize().x;
		pos.x = json.ToFloat ("x") * (screenWidth/ 1006f); 
		pos.y = json.ToFloat ("y");
	}
	
	/// <summary>
	/// Takes count consecutive marks from a random start, wrapping around; with 5 marks, start 3
	/// and count 4 it reads indices 3, 4, 0, 1.
	/// </summary>
	public int[] GetRandomRange(int count)
	{
		int marksStart = UnityEngine.Random.Range(0,marks.Length);
		int[] ret = new int[count];
		for (int i=0;i<count;i++)
		{
			ret[i] = marks[marksStart ++];
			if (marksStart >= marks.Length) marksStart = 0;
		}
		return ret;
	}
}
