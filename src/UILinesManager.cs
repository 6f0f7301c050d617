/*
 * Draws pay lines for the slot model: the current lines, every won line at once, or the won lines
 * one after another in a loop. Init must supply the model and controller before any Show call.
 * OnEndLineAnimation, which receives a UITweener, advances the index and starts the next line, and
 * ShowLine is given this gameObject for that purpose. Spins, lost doubles and changes to bet or
 * line count replace won_lines with an empty list, which stops the loop at its next step.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILinesManager : MonoBehaviour
{
	public Texture winLinesTex;
    private int current_animationLine = 0;
	private SlotModel m_slot;
	private UISlotController m_slot_controller;
    private List<SpinResult.WonLineInfo> won_lines = new List<SpinResult.WonLineInfo>();

	void Awake()
	{
		WinDoubleManager.OnDoubleLoseEvent += this.ResetAnimation; 
		UISlotController.OnSpinEvent += this.ResetAnimation;
		Player.onLinesCountUpdated += OnLinesCountChanged;
		Player.onPlayerBetChanged += OnBetChanged;
	}

	void OnLinesCountChanged(int lines_count)
	{
		this.ResetAnimation();
	}

	void OnBetChanged(float _old, float _new)
	{
		this.ResetAnimation();
	}

	public void Init(SlotModel model, UISlotController controller)
	{
		m_slot = model;
		m_slot_controller = controller;
	}

    internal void ResetAnimation()
	{
		won_lines = new List<SpinResult.WonLineInfo>();
	}

	internal void ShowAllLines()
	{
		won_lines = this.m_slot.GetSpinResult().GetWonLines();
		foreach(var won_line in won_lines) {
			this.m_slot.lines_info[won_line.line_id].ShowLine(m_slot_controller, null, null);
		}
	}

    internal void ShowWonLines()
    {
        this.current_animationLine = 0;
		this.won_lines = this.m_slot.GetSpinResult().GetWonLines();
		this.AnimateNextWonLine();
    }

	internal void ShowCurrentLines(int lines)
	{
		// Line ids start at 1 here, so a count of 3 shows lines_info entries 1, 2 and 3.
		for(int i=1; i<=lines; i++) {
			m_slot.lines_info[i].ShowLine(m_slot_controller, null, null);
		}
	}

    private void AnimateNextWonLine()
    {
        if(this.won_lines.Count > 0) {
            // After the last won line the index wraps to the first, so the animation cycles until
            // won_lines is reset.
            if(this.current_animationLine >= this.won_lines.Count)
                this.current_animationLine = 0;
            SoundManager.PlayFX("win_line");
            this.m_slot.lines_info[won_lines[this.current_animationLine].line_id].ShowLine(m_slot_controller, won_lines[this.current_animationLine], gameObject);
        }
    }

    private void OnEndLineAnimation(UITweener sender)
    {
        this.current_animationLine++;
        this.AnimateNextWonLine();
    }

	void OnDestroy()
	{
		WinDoubleManager.OnDoubleLoseEvent -= this.ResetAnimation;
		UISlotController.OnSpinEvent -= this.ResetAnimation;
		Player.onLinesCountUpdated -= OnLinesCountChanged;
		Player.onPlayerBetChanged -= OnBetChanged;
	}
}
