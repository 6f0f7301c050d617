/*
 * The marks a spin shows (per reel index, row by row) and what they pay: each active line 1..lines
 * pays bet times its mark's ration at the line's depth (LineInfo.CheckWonDeep); the double earnings
 * booster doubles the sum.
 */
using System.Collections.Generic;

public class SpinResult
{
	/// <summary>
	/// One paying line: its id, the depth LineInfo reported and its payout before any doubling.
	/// </summary>
	public class WonLineInfo
	{
		public int line_id;
		public int line_deep;
		public float score;
	}

	private float bet;
	private int lines;
	private Dictionary<int, MarkInfo[]> marks;
	private Dictionary<int, LineInfo> lines_info;

	public SpinResult(float bet, int lines, Dictionary<int, MarkInfo[]> marks, Dictionary<int, LineInfo> lines_info)
	{
		this.bet = bet;
		this.lines = lines;
		this.marks = marks;
		this.lines_info = lines_info;
	}

	public List<WonLineInfo> GetWonLines()
	{
		List<WonLineInfo> won_lines = new List<WonLineInfo>();
		// Line ids run from 1 to lines, so lines_info must hold every id in that range, or the
		// lookup throws.
		for (int id = 1; id <= lines; id++)
		{
			MarkInfo mark = null;
			int deep = lines_info[id].CheckWonDeep(marks, ref mark);
			// A negative depth means the line did not win, and mark is not used.
			if (deep < 0)
				continue;

			// Example: a bet of 2 with a ration of 5 at this depth scores 10; a ration of zero
			// drops the line.
			float score = bet * mark.rationInfo.GetRation(deep);
			if (score > 0f)
			{
				WonLineInfo won_line = new WonLineInfo();
				won_line.line_id = id;
				won_line.line_deep = deep;
				won_line.score = score;
				won_lines.Add(won_line);
			}
		}
		return won_lines;
	}

	public float CalculateWonResult()
	{
		float sum = 0f;
		foreach (WonLineInfo won_line in GetWonLines())
		{
			sum += won_line.score;
		}
		// The sum is doubled while the booster has not expired, so 10 becomes 20.
		return World.player.get_if_double_earnings_expire() ? sum : sum * 2;
	}

	public Dictionary<EExtraMarkType, int> CheckExtraMark()
	{
		Dictionary<EExtraMarkType, int> found = new Dictionary<EExtraMarkType, int>();
		found[EExtraMarkType.wild] = 0;
		found[EExtraMarkType.scatter] = 0;
		found[EExtraMarkType.bonus] = 0;
		foreach (MarkInfo[] reel in marks.Values)
		{
			foreach (MarkInfo mark in reel)
			{
				// Plain marks are skipped; every wild, scatter or bonus on a visible row counts
				// once.
				if (mark.markType != EExtraMarkType.mark)
					found[mark.markType]++;
			}
		}
		return found;
	}

	public List<UIBarabanSprite> GetMarksByType(EExtraMarkType markType, UISlotController controller)
	{
		// Ignores this result's marks and asks the controller for the sprites on its reels.
		return controller.GetSpritesByType(markType);
	}
}
