/*
 * Describes one payline: the row it hits on each reel, its color and optional vertical offsets.
 * CheckWonDeep measures how many reels in a row match along the line. ShowLine builds the drawn
 * line on first use, fades it out, animates the winning symbols up to that depth and floats the
 * score label. GenerateLine must run before GenerateLabelWonScore, which places its label using
 * line_go's transform.
 */
using UnityEngine;
using OnePF;
using System.Collections.Generic;
using System.Linq;

public class LineInfo
{
	public UnityEngine.GameObject line_go;
	public UnityEngine.GameObject line_go_over;
	public int[] pivots = new int[0];
	private int[] dy = new int[0];
	public int id;
	public Color lineColor = Color.white;
	
	public LineInfo (JSON json)
	{
		id = json.ToInt ("id");
		pivots = json.ToArray<int> ("pivots");
		int[] color = json.ToArray<int> ("color");
		if( json.fields.ContainsKey( "dy" ) )
			dy = json.ToArray<int> ("dy");

		// The color is applied only when at least three components are given, and its alpha is
		// always opaque.
		if (color.Length > 2) lineColor = new Color32 ((byte)color[0],(byte)color[1],(byte)color[2],(byte)255);
	}
	
	/// <summary>
	/// Returns the index of the last reel that matches along the line, or -1 when a reel or pivot
	/// is missing, and leaves mark as the winning symbol. A wild at the start takes on the first
	/// different symbol, while a later wild matches anything. Example: Wild, Cherry, Cherry, Lemon
	/// gives 2 with mark set to Cherry. Comparisons are by MarkInfo reference.
	/// </summary>
	public int CheckWonDeep(Dictionary<int,MarkInfo[]> table, ref MarkInfo mark)
	{
		int deep = -1;
		mark = table[0][pivots[0]];
		for (int i=0;i<pivots.Length;i++)
		{
			if (!table.ContainsKey(i) || table[i].Length <= pivots[i])
				return -1;
			MarkInfo cur = table[i][pivots[i]];
			if (mark.markType == EExtraMarkType.wild && mark != cur)
			{
				mark = cur;
				deep ++;
			}
			else if (mark == cur || cur.markType == EExtraMarkType.wild){
				deep ++;
			}
			else break;
		}
		return deep;
	}
	
	public void ShowLine (UISlotController slotController, SpinResult.WonLineInfo wonInfo = null, GameObject OnEndShowLineReceiver = null) {
		if (line_go == null) {
			GenerateLine (slotController);
		}
		if (line_go != null) {
		// Both lines fade from opaque to clear over 1.5 seconds, and only the main line's tween
		// calls OnEndLineAnimation on the receiver.
		TweenAlpha ta = TweenAlpha.Begin (line_go, 1.5f, 0f);
		ta.from = 1f;
		ta.method = UITweener.Method.EaseIn;
		ta.eventReceiver = OnEndShowLineReceiver;
			ta.callWhenFinished = "OnEndLineAnimation";

		TweenAlpha ta_ = TweenAlpha.Begin (line_go_over, 1.5f, 0f);
		ta_.from = 1f;
		ta_.method = UITweener.Method.EaseIn;
		}
		if (wonInfo != null) { 
			// line_deep is the last matching reel index, so the loop includes it.
			for (int i=0;i<=wonInfo.line_deep;i++)
			{	
				slotController.barabans[i].AnimateSprite( pivots[i] );
			}
			GenerateLabelWonScore( slotController, wonInfo.score );
		}
	}

	public void GenerateLine (UISlotController slotController) {
		line_go = new GameObject ("Line_" + id.ToString ().PadLeft (2, '0'));
		line_go.transform.parent = slotController.transform;
		line_go.transform.localScale = Vector3.one;
		line_go.transform.localPosition = new Vector3 (0f, 0f, -1f);
			
		UILineRenderer lineRenderer = line_go.AddComponent <UILineRenderer> ();
		lineRenderer.mainTexture = slotController.m_lines_manager.winLinesTex;
		lineRenderer.lineWidth = 40f;
		lineRenderer.applyGradient = true;
		lineRenderer.gradientTop = Color.clear;
		lineRenderer.gradientBottom = Color.clear;
		List <Vector3> points = new List<Vector3> ();
			
		for (int i=0; i<slotController.barabans.Length; i ++) {
			Vector3 vA = slotController.barabans[i].GetSpritePosition (pivots[i]);
			Vector3 vB= line_go.transform.InverseTransformPoint (vA);
			Vector2 uiSlotSize = slotController.gameObject.GetComponent<UIPanel>().GetViewSize();
			// Offsets are pushed further out as the panel grows taller than 510, in the direction
			// of dy's sign, with zero counted as positive. At height 570, dy 20 gives 20 + 10 = 30
			// and dy -20 gives -30.
			if( i < dy.Length )
				vB.y += dy[i] + (uiSlotSize.y-510f)/6f*(Mathf.Abs(dy[i])==dy[i]?1:-1);
			points.Add (vB);
		}
			
		Vector3 start = points[0];
		start.x -= 200f;
		points.Insert (0, start);

		Vector3 end = points[points.Count - 1];
		end.x += 200f;
		points.Add (end);

		lineRenderer.points = points.ToArray ();
		lineRenderer.color = lineColor;
		lineRenderer.depth = 10;
		lineRenderer.MarkAsChanged ();

	// A narrower white copy on the same points, at depth 11, draws over the colored line.
	line_go_over = new GameObject ("Line_" + id.ToString ().PadLeft (2, '0'));
		line_go_over.transform.parent = slotController.transform;
		line_go_over.transform.localScale = Vector3.one;
		line_go_over.transform.localPosition = new Vector3 (0f, 0f, -1f);
			
		UILineRenderer lineRenderer_over = line_go_over.AddComponent <UILineRenderer> ();
		lineRenderer_over.applyGradient = true;
		lineRenderer_over.gradientTop = Color.clear;
		lineRenderer_over.gradientBottom = Color.clear;
		lineRenderer_over.mainTexture = slotController.m_lines_manager.winLinesTex;
		lineRenderer_over.lineWidth = 25f;
		lineRenderer_over.points = points.ToArray ();
		lineRenderer_over.color = Color.white;
		lineRenderer_over.MarkAsChanged ();
		lineRenderer_over.depth = 11;		
	}

public	void GenerateLabelWonScore (UISlotController slotController, float score) {
		// The label sits on the reel three quarters of the way along; 5 reels give ceil(3.75) - 1
		// = 3.
		int lastBaraban = Mathf.CeilToInt (pivots.Length * 0.75f) - 1;
		
		Vector3 vA = slotController.barabans[lastBaraban].GetSpritePosition (pivots[lastBaraban]);
		Vector3 vB = line_go.transform.InverseTransformPoint (vA);
		Vector2 uiSlotSize = slotController.gameObject.GetComponent<UIPanel>().GetViewSize();
		if( lastBaraban < dy.Length )
			vB.y += dy[lastBaraban] + (uiSlotSize.y-510f)/6f*(Mathf.Abs(dy[lastBaraban])==dy[lastBaraban]?1:-1);
		vB.z = -20f;
		GameObject go = new GameObject ("WON_LABEL");
		go.transform.parent = slotController.transform;
		go.transform.localPosition = vB;
	
		UILabel label = go.AddComponent <UILabel> ();
		label.depth = 12;
		label.color = lineColor;
		label.trueTypeFont = World.GameFont;
		label.fontSize = 68;
		label.effectStyle = UILabel.Effect.Outline;
		label.effectColor = Color.black;
		// Shows at most two decimals, so 12.5 prints as 12.5 and 3 prints as 3.
		label.text = string.Format ("{0:0.##}", score);

		go.transform.localScale = new Vector3 (0.01f, 0.01f);
		TweenScale tw = TweenScale.Begin (go, 1f, Vector3.one);
		tw.method = UITweener.Method.EaseOut;
		// The label is destroyed just after its 1-second grow tween ends.
		UnityEngine.Object.Destroy (go, 1.05f);
	}
}
