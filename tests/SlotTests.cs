/*
 * Drives the slot screen end to end under xUnit, checking coins, experience, labels and windows
 * after each scripted action. The constructor starts the game, turns ads off and opens the slot
 * screen before every test. The asserted balances assume the player starts each test with 5000
 * coins. Each test seeds Unity's Random just before the call that draws, so reel stops,
 * double-or-nothing rolls and bonus picks repeat exactly. It then advances simulated time with
 * Engine.Run or Engine.Frame before asserting. Small helpers read reel rows, find scene components
 * by object name and reach non-public members through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OnePF;
using TMPro;
using UnityEngine;
using Xunit;

public class SlotTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this setup runs once per test rather than once
	/// for the class.
	/// </summary>
	public SlotTests()
	{
		Game.Start();
		World.SetBool("disable ads", true);
		Game.OpenSlots();
	}

	static UISlotController Slot
	{
		get { return UISlotController.instance; }
	}

	static Player P
	{
		get { return World.player; }
	}

	/// <summary>
	/// Looks up an instance method by name, public or not, and invokes it with boxed arguments. A
	/// missing name makes GetMethod return null and the call throw, and overloaded names throw
	/// AmbiguousMatchException.
	/// </summary>
	static object Call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args);
	}

	static T Find<T>(string name) where T : Component
	{
		// GameObject.Find only sees active objects and returns null for a missing name, so a
		// hidden or absent object fails here with a NullReferenceException.
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The seed must be set right before the Spin message, because the spin's draws decide the
	/// stops. Two seconds is enough for the reels to land in the tests that assert isPlaying is
	/// false afterwards.
	/// </summary>
	static void Spin(int seed, float seconds = 2f)
	{
		Random.InitState(seed);
		Slot.SendMessage("Spin");
		Engine.Run(seconds);
	}

	static string Row(int row)
	{
		// Joins one row's mark ids across the reels in reel order, and Trim drops the trailing
		// space. For example, ids 4, 8, 1, 4, 1 give "4 8 1 4 1".
		string s = "";
		foreach (UIBaraban reel in Slot.barabans)
		{
			s += reel.GetSpritesResult()[row].markInfo.id + " ";
		}
		return s.Trim();
	}

	[Fact]
	public void J12_Spin_ChargesScoresEveryLineAndCreditsTheWin()
	{
		// Nine lines at the default 0.25 bet make a 2.25 total bet.
		P.set_last_bet_lines(9);
		Random.InitState(3);
		Slot.SendMessage("Spin");
		// The charge and the experience gain happen on the Spin message itself, before any frame
		// runs, so they can be checked while the reels still turn.
		Assert.Equal(5000f - 2.25f, P.get_monets());
		Assert.Equal(2.25f, P.get_experience());
		Engine.Run(2f);
		// Stops 6,14,18,4,11 show (bottom to top) 4 8 1 4 1 / 5 3 4 10 4 / 2 6 5 1 5; only line 7
		// (0,0,1,2,2) wins: plum, wild, plum = 3 plums, ration 6 x 0.25.
		Assert.Equal("4 8 1 4 1", Row(0));
		Assert.Equal("5 3 4 10 4", Row(1));
		Assert.Equal("2 6 5 1 5", Row(2));
		Assert.False(UISlotController.isPlaying);
		Assert.Equal(5000f - 2.25f + 1.5f, P.get_monets());
		Assert.Equal(2.25f, PlayerPrefs.GetFloat("TOTAL_BETS"));
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("TOTAL_WINS"));
		Assert.Equal("1.5", Find<UILabel>("WinCoins").text);

		// The same spin with double earnings on pays twice.
		P.reset_double_earnings_time(false);
		// The same seed lands the same stops, so this spin wins 1.5 again, paid as 3 under double
		// earnings.
		Spin(3);
		// 5000 minus two charges of 2.25, plus the first win of 1.5 and the doubled second win of
		// 3.
		Assert.Equal(5000f - 4.5f + 1.5f + 3f, P.get_monets());
	}

	[Fact]
	public void J13_Stop_SecondClickLandsTheReelsAtOnce()
	{
		UISpinButton button = Find<UISpinButton>("SpinButton");
		Random.InitState(3);
		button.SendMessage("OnClick");
		// After 0.3 s the reels are still turning, and the button offers STOP.
		Engine.Run(0.3f);
		Assert.Equal("STOP", button.labelSpin.text);
		button.SendMessage("OnClick");
		// One frame after the second click the reels have landed on the seed's stops, the same
		// middle row as seed 3 in J12. Only one line at 0.25 was charged.
		Engine.Frame();
		Assert.False(UISlotController.isPlaying);
		Assert.Equal("5 3 4 10 4", Row(1));
		Assert.Equal(5000f - 0.25f, P.get_monets());
		Assert.Equal("SPIN", button.labelSpin.text);
		Assert.True(button.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void J14_AutoSpin_HoldTurnsItOnSpinsFollowAndAPressTurnsItOff()
	{
		GameObject button = GameObject.Find("SpinButton");
		Collider bet = Find<Collider>("BetButton");
		Random.InitState(1);
		Assert.Equal(0f, Find<UILabel>("LabelAuto").alpha);
		// OnPress(true) models holding the button, and auto mode is on by the time 1.5 s have
		// passed.
		button.SendMessage("OnPress", true);
		Engine.Run(1.5f);
		Assert.True(UISpinButton.AutoMode);
		Assert.Equal(1f, Find<UILabel>("LabelAuto").alpha);
		Assert.Equal(5000f - 0.25f, P.get_monets());
		// Seed 1 gives three losing spins; each stop waits 0.8 s and spins again.
		Engine.Run(1.5f);
		// The bet button stays disabled while auto mode keeps spinning.
		Assert.False(bet.enabled);
		Engine.Run(1.5f);
		Assert.Equal(5000f - 0.5f, P.get_monets());
		// A second press turns auto mode off and hides the AUTO label at once, without any frame
		// running.
		button.SendMessage("OnPress", true);
		Assert.False(UISpinButton.AutoMode);
		Assert.Equal(0f, Find<UILabel>("LabelAuto").alpha);
		Engine.Run(4f);
		// No further spin is charged once auto mode is off, and the bet button comes back.
		Assert.Equal(5000f - 0.5f, P.get_monets());
		Assert.True(bet.enabled);
	}

	[Fact]
	public void J15_BetAndLines_ButtonsStepTheBetAndLinesAndLevelUpResetsThem()
	{
		BetCountManager bet = Find<BetCountManager>("Bet");
		LinesCountManager lines = Find<LinesCountManager>("Lines");
		// One bet step moves 0.25 to 0.5, and one lines step moves 1 to 2, giving a total of 0.5 x
		// 2 = 1.
		bet.on_button_bet();
		Assert.Equal(0.5f, P.get_last_bet());
		lines.on_button_lines();
		Assert.Equal("2/9", lines.labelLinesCount.text);
		Assert.Equal("0.5", bet.labelBet.text);
		Assert.Equal("1", bet.labelBetTotal.text);
		// Max sets both bet and lines to the level-1 ceiling, 5 x 9 = 45.
		bet.on_button_bet_max();
		Assert.Equal("5", bet.labelBet.text);
		Assert.Equal("45", bet.labelBetTotal.text);
		Assert.Equal("9/9", lines.labelLinesCount.text);
		bet.on_button_bet_min();
		lines.on_button_lines_min();
		Assert.Equal("0.25", bet.labelBet.text);
		Assert.Equal("0.25", bet.labelBetTotal.text);
		Assert.Equal("1/9", lines.labelLinesCount.text);
		// Leveling up moves bet and lines to the new ceiling, so the total reads 10 x 12 = 120.
		P.update_level();
		// Level 2: bet up to 10 on up to 12 lines.
		Assert.Equal(10f, P.get_last_bet());
		Assert.Equal(12, P.get_last_bet_lines());
		Assert.Equal("120", bet.labelBetTotal.text);
		Assert.Equal("12/12", lines.labelLinesCount.text);
		// Reopened at level 2 with 11 lines, the slot shows 11.
		lines.on_button_lines_minus();
		ScreenManager.load_screen(EScreen.lobby);
		Engine.Run(1f);
		Game.OpenSlots();
		Assert.Equal("11/12", Find<LinesCountManager>("Lines").labelLinesCount.text);
	}

	[Fact]
	public void J16_WinLines_LinesShowOnChangeAndWonLinesOneAfterAnother()
	{
		// A lines change shows lines 1 to the count, each fading out over 1.5 s.
		P.set_last_bet_lines(9);
		// At level 1 only nine line objects exist.
		Assert.Null(GameObject.Find("Line_10"));
		UILineRenderer nine = Find<UILineRenderer>("Line_09");
		Engine.Run(1.6f);
		P.set_last_bet_lines(1);
		Engine.Frame();
		Assert.Equal(0f, nine.alpha);
		P.set_last_bet_lines(9);
		Engine.Frame();
		Assert.True(nine.alpha > 0.9f);
		// Line 4 (2,1,0,1,2) over reels at x -340..340, rows at y -170, 0, 170, with 200 more at each end.
		UILineRenderer four = Find<UILineRenderer>("Line_04");
		// Reads the private point list through reflection. It holds seven points: the five reel
		// centres plus one extended point at each end.
		Vector3[] points = (Vector3[])typeof(UILineRenderer).GetField("points", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(four);
		float[] xs = { -540f, -340f, -170f, 0f, 170f, 340f, 540f };
		float[] ys = { 170f, 170f, 0f, -170f, 0f, 170f, 170f };
		Assert.Equal(7, points.Length);
		for (int i = 0; i < 7; i++)
		{
			Assert.Equal(xs[i], points[i].x, 3);
			Assert.Equal(ys[i], points[i].y, 3);
		}
		// Its first end stands square across the line, a line's width from edge to edge.
		var verts = new BetterList<Vector3>();
		// The first two vertices share x = -540 because the first segment runs flat at y = 170.
		// Their y gap must equal the private lineWidth.
		four.OnFill(verts, new BetterList<Vector2>(), new BetterList<Color32>());
		Assert.Equal(-540f, verts[0].x, 3);
		Assert.Equal(-540f, verts[1].x, 3);
		Assert.Equal((float)typeof(UILineRenderer).GetField("lineWidth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(four), verts[1].y - verts[0].y, 3);
		// Stops 14,20,9,0,14: rows 8 3 1 3 8 / 4 1 5 7 2 / 1 4 3 9 6. Line 4 pays three cherries
		// (3 x 0.25), line 5 wild + cherry = two cherries (1 x 0.25).
		Spin(21);
		// 5000 - 2.25 + 0.75 + 0.25 = 4999, so both winning lines pay.
		Assert.Equal(5000f - 2.25f + 1f, P.get_monets());
		UILabel label = Find<UILabel>("WON_LABEL");
		Assert.Equal("0.75", label.text);
		Assert.Equal((Color)new Color32(255, 200, 0, 255), label.color);
		Assert.NotNull(Slot.barabans[0].GetSpritesResult()[2].GetComponent<TweenMark>());
		Assert.NotNull(Slot.barabans[2].GetSpritesResult()[0].GetComponent<TweenMark>());
		Assert.Null(Slot.barabans[3].GetSpritesResult()[1].GetComponent<TweenMark>());
		Engine.Run(1.5f);
		Assert.Equal("0.25", Find<UILabel>("WON_LABEL").text);
		Assert.NotNull(Slot.barabans[0].GetSpritesResult()[0].GetComponent<TweenMark>());
		Assert.Null(Slot.barabans[2].GetSpritesResult()[2].GetComponent<TweenMark>());
	}

	[Fact]
	public void J17_LevelUp_ExperiencePastTheMarkRaisesTheLevelAndPaysTheBonus()
	{
		// Level 1 needs 10 x 1 x 5 x 9 = 450; seed 1 loses on line 1.
		P.update_experience(449.9f);
		// 449.9 plus the 0.25 of experience from this spin passes 450.
		Spin(1, 1.8f);
		// The level rises and the experience count starts again from 0.
		Assert.Equal(2, P.get_level());
		Assert.Equal(0f, P.get_experience());
		Window_LevelUp window = Object.FindObjectOfType<Window_LevelUp>();
		Assert.NotNull(window);
		Assert.Equal("2", window.labelsLevel[0].text);
		Assert.Equal("MAX LINES: 12", window.labelMaxLines.text);
		Assert.Equal("MAX BET: 10", window.labelMaxBet.text);
		Assert.Equal("$120", window.labelBonus.text);
		// 4999.75 rounds up to 5000 and the window, once shown, pays 12 lines x 10.
		Engine.Run(0.5f);
		Assert.Equal(5120f, P.get_monets());
		// The level-up window is gone 11 s after the spin.
		Engine.Run(10.5f);
		Assert.Null(Object.FindObjectOfType<Window_LevelUp>());
	}

	[Fact]
	public void J18_BigWin_AWinOfFiveBetsOpensTheBigWinWindow()
	{
		// Stops 5,10,7,20,6: line 1 reads 4 4 4 3 7, three plums = 6 bets.
		Spin(91);
		// 1.5 is 6 x 0.25, which opens the big-win window but not the mega-win one.
		Assert.Equal(5000f - 0.25f + 1.5f, P.get_monets());
		Window_WinBigWin window = Object.FindObjectOfType<Window_WinBigWin>();
		Assert.NotNull(window);
		Assert.Null(Object.FindObjectOfType<Window_WinMegaWin>());
		// By 3.2 s the window shows its first big-win text, and by 3.7 s it has closed.
		Engine.Run(3.2f);
		Assert.True(window.bigWinText[0].activeSelf);
		Engine.Run(0.5f);
		Assert.Null(Object.FindObjectOfType<Window_WinBigWin>());
	}

	[Fact]
	public void J18_Thresholds_TenBetsOpenTheMegaWinAndTwoBetsAnimateTheFeedback()
	{
		// Line 1 reads 2 2 2 2 7: four lemons = 12 bets.
		Spin(192);
		// Twelve bets open the mega-win window instead of the big-win one.
		Assert.NotNull(Object.FindObjectOfType<Window_WinMegaWin>());
		Assert.Null(Object.FindObjectOfType<Window_WinBigWin>());
		Engine.Run(4f);
		// Line 1 reads 1 1 1 7 5: three cherries = 3 bets; the sixth draw (1) picks "awesome".
		TextMeshPro feedback = Slot.feedbackLabel;
		Vector3 start = feedback.transform.localPosition;
		Spin(23);
		// Three bets open no win window and show only the floating feedback label.
		Assert.Null(Object.FindObjectOfType<Window_WinBigWin>());
		Assert.True(feedback.gameObject.activeSelf);
		Assert.Equal("AWESOME", feedback.text);
		Engine.Run(2.5f);
		Assert.False(feedback.gameObject.activeSelf);
		// After 2.5 s the label is hidden again and back at its starting height, ready for the
		// next win.
		Assert.Equal(start.y, feedback.transform.localPosition.y, 3);
	}

	[Fact]
	public void J19_FreeSpins_ThreeScattersGrantFourSpinsThatCostNothingAndTripleWins()
	{
		// Stops 9,11,0,2,1: scatters on reels 2, 3 and 4; line 1 reads 1 1 6 2 9, two cherries.
		Spin(6454);
		// The 0.25 charge is offset by the two-cherry win of 0.25.
		Assert.Equal(5000f, P.get_monets());
		Assert.NotNull(Object.FindObjectOfType<Window_FreeSpinAnimation>());
		Engine.Run(2f);
		Assert.Null(Object.FindObjectOfType<Window_FreeSpinAnimation>());
		// Three scatters give four free spins, shown both on the manager's label and on the
		// free-count label.
		Assert.Equal(4, P.get_free_spins_count());
		Assert.Equal("4", Find<UIFreeSpinManager>("FreeSpins").labelFreeSpins.text);
		Assert.Equal("free:4", Find<UILabel>("LabelFreeSpins").text);
		// Seed 0, line 1 reads 1 1 3 2 10: two cherries, 0.25 tripled, and no charge.
		Spin(0);
		// A free spin charges nothing: 5000 + 0.25 x 3 = 5000.75.
		Assert.Equal(5000.75f, P.get_monets());
		Assert.Equal(3, P.get_free_spins_count());
		Assert.Equal("free:3", Find<UILabel>("LabelFreeSpins").text);
		// The lines button stays disabled while free spins remain.
		Assert.False(Find<Collider>("LinesButton").enabled);

		// Four and five scatters grant 8 and 16 more.
		UIBarabanSprite[] marks = Slot.GetComponentsInChildren<UIBarabanSprite>();
		// The animation window is opened directly with the first four marks. It adds 8 spins (3 +
		// 8 = 11), and with five marks it adds 16 more (11 + 16 = 27).
		WindowManager.show_window(EGameWindow.wnd_free_spin_animation, new List<UIBarabanSprite>(marks[..4]));
		Engine.Run(2.5f);
		Assert.Equal(11, P.get_free_spins_count());
		WindowManager.show_window(EGameWindow.wnd_free_spin_animation, new List<UIBarabanSprite>(marks[..5]));
		Engine.Run(2f);
		Assert.Equal(27, P.get_free_spins_count());
	}

	[Fact]
	public void J20_ExtraMarks_WildsReplaceStripMarksWhileTheCountLasts()
	{
		ExtraMarkCountWndController counts = Find<ExtraMarkCountWndController>("ExtraCounts");
		// The count setter is invoked by name through reflection.
		Call(P, "update_extra_wild_count", 1);
		Assert.Equal("1", counts.labelWildCount.text);
		// Stops 6,11,12,8,19: strip index 7 of reel 0 (a bell) is a wild while the count lasts, so
		// line 1 reads 8 1 7 6 2, two cherries.
		Spin(449);
		Assert.Equal("8 1 7 6 2", Row(1));
		// The 0.25 charge is paid back by the 0.25 two-cherry win, and the spin uses up the one
		// wild.
		Assert.Equal(5000f, P.get_monets());
		Assert.Equal(0, P.get_extra_wild_count());
		Assert.Equal("0", counts.labelWildCount.text);
		// With the count at 0 the same stops show the strip's own mark 5 on reel 0, so the line
		// loses and only the charge remains.
		Spin(449);
		Assert.Equal("5 1 7 6 2", Row(1));
		Assert.Equal(5000f - 0.25f, P.get_monets());
		Call(P, "update_extra_scatter_count", 2);
		Call(P, "update_extra_bonus_count", 3);
		// The tuple compares both labels in a single assertion.
		Assert.Equal(("2", "3"), (counts.labelScatterCount.text, counts.labelBonusCount.text));
	}

	[Fact]
	public void J21_BonusGames_ThreeBonusMarksOpenTheBoxGameWhichCreditsTheChosenBox()
	{
		// Stops 5,3,14,3,6: bonus marks on reels 0, 1 and 3, no line win. The next draw (0) picks the
		// box game; its draws 41, 32, 9 and the shuffle 3,3,2,1,0,0 give boxes wild 41, scatter 32,
		// coins 3, 2, 1 (12, 8, 4 x 0.25) and gems 9.
		Spin(359, 4.2f);
		Window_GameBox box = Object.FindObjectOfType<Window_GameBox>();
		Assert.NotNull(box);
		string[] texts = { "+ 41", "+ 32", "+ 3", "+ 2", "+ 1", "+ 9" };
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(texts[i], box.boxes[i].wonObject.GetComponentInChildren<UILabel>().text);
		}
		box.boxes[0].SendMessage("OnClick");
		// One click disables every box collider at once, so no second box can be taken in the same
		// frame.
		Assert.All(box.boxes, b => Assert.False(b.box_collider.enabled));
		Engine.Frame();
		Assert.Equal(41, P.get_extra_wild_count());
		Assert.Equal("41", Find<ExtraMarkCountWndController>("ExtraCounts").labelWildCount.text);
		// Only the 0.25 charge shows, since the spin won no line.
		Assert.Equal(5000f - 0.25f, P.get_monets());
		Assert.False(box.boxes[1].box_collider.enabled);
		Engine.Run(4.5f);
		Assert.Null(Object.FindObjectOfType<Window_GameBox>());

		// A new game for each other kind: its box credits its count of scatters, coins or gems, and nothing else.
		EBonusType[] kinds = { EBonusType.scatter, EBonusType.coins, EBonusType.gems };
		FieldInfo field = typeof(BoxItemController).GetField("bonus", BindingFlags.Instance | BindingFlags.NonPublic);
		// The order scatter, coins, gems must match kinds, because the assertion pairs each kind
		// with the same position in this array.
		float[] Counts() => new float[] { P.get_extra_scatter_count(), P.get_monets(), P.get_crystals_count() };
		foreach (EBonusType kind in kinds)
		{
			WindowManager.show_window(EGameWindow.wnd_bonus_game_box);
			Engine.Run(1f);
			// The private bonus field is read through reflection to find the box holding the
			// wanted kind.
			BoxItemController item = Object.FindObjectOfType<Window_GameBox>().boxes.First(b => ((BoxBonus)field.GetValue(b)).bonus_type == kind);
			float count = ((BoxBonus)field.GetValue(item)).count;
			float[] before = Counts();
			item.SendMessage("OnClick");
			Engine.Frame();
			// The before-and-after difference must equal the box's count at that kind's position
			// and 0 at every other position.
			Assert.Equal(kinds.Select(k => k == kind ? count : 0f), Counts().Zip(before, (after, was) => after - was));
			// 4.5 s lets the window close before the next one opens.
			Engine.Run(4.5f);
		}
	}

	[Fact]
	public void J22_DoubleOrNothing_AWonRoundDoublesTheWinAndCreditsTheChange()
	{
		WinDoubleManager doubler = Find<WinDoubleManager>("DoubleButton");
		P.set_last_bet_lines(9);
		Spin(3);
		// After a winning spin the double button is enabled.
		Assert.True(doubler.GetComponent<Collider>().enabled);
		// Seed 1 draws 24 of 100: a win, 1.5 becomes 3.
		Random.InitState(1);
		doubler.SendMessage("OnClick");
		Engine.Run(0.6f);
		// The doubled 3 replaces the 1.5 already credited: 5000 - 2.25 + 3.
		Assert.Equal(5000f - 2.25f + 3f, P.get_monets());
		Assert.Equal("3", doubler.label_win_coins.text);
		Assert.True(doubler.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void J23_Boost_CrystalsBuyAMultiplierThatTheNextWinUsesOnce()
	{
		SlotBoostButton boost = Find<SlotBoostButton>("BoostButton");
		// Sets the crystals to exactly 5, whatever the starting count.
		P.update_crystals_count(5 - P.get_crystals_count());
		// A x2 boost costs 2 crystals (5 - 2 = 3) and disables the boost button until a win uses
		// it.
		boost.on_boost("2");
		Assert.Equal(3, P.get_crystals_count());
		Assert.Equal(2, P.get_boost_counter());
		Assert.Equal("X2", Find<UILabel>("BoostMultiple").text);
		Assert.False(boost.m_collider.enabled);
		P.set_last_bet_lines(9);
		Spin(3);
		// The 1.5 win is paid as 3, after which the counter returns to 0 and the button is enabled
		// again.
		Assert.Equal(5000f - 2.25f + 3f, P.get_monets());
		Assert.Equal(0, P.get_boost_counter());
		Assert.True(boost.m_collider.enabled);
	}

	// Rules, branches and error paths.

	[Fact]
	public void CheckWonDeep_WildsStandInForTheLineMark()
	{
		// Pivots all 0 pick row 0, so each reel contributes the single mark it shows.
		LineInfo line = new LineInfo(new JSON("{\"id\": 3, \"pivots\": [0, 0, 0, 0, 0], \"color\": [0, 0, 0]}"));
		MarkInfo w = new MarkInfo(new JSON("{\"id\": 8, \"extra\": \"wild\"}"));
		MarkInfo orange = new MarkInfo(new JSON("{\"id\": 3}"));
		MarkInfo lemon = new MarkInfo(new JSON("{\"id\": 2}"));
		// Depth is the index of the last reel that matches. Here w, w, orange, orange matches four
		// reels, giving 3. Leading wilds take the first non-wild mark, so orange is the mark paid.
		Assert.Equal(3, Deep(line, orange, w, w, orange, orange, lemon));
		Assert.Equal(3, Deep(line, orange, orange, w, orange, w, lemon));
		// A line of only wilds pays the wild itself, with depth 4.
		Assert.Equal(4, Deep(line, w, w, w, w, w, w));
		// w and orange match, lemon breaks the run, and the depth is 1.
		Assert.Equal(1, Deep(line, orange, w, orange, lemon, orange, orange));
		Assert.Equal(0, Deep(line, lemon, lemon, orange, lemon, lemon, lemon));
	}

	/// <summary>The line's depth over one-row reels showing the marks, checking the mark it pays.</summary>
	static int Deep(LineInfo line, MarkInfo paid, params MarkInfo[] reels)
	{
		// Keys are reel indexes, and each value is a one-row column holding that reel's mark.
		Dictionary<int, MarkInfo[]> table = new Dictionary<int, MarkInfo[]>();
		for (int i = 0; i < reels.Length; i++)
		{
			table[i] = new MarkInfo[] { reels[i] };
		}
		MarkInfo mark = null;
		int deep = line.CheckWonDeep(table, ref mark);
		// Checks that the mark passed back through ref is the same object as the expected one.
		Assert.Same(paid, mark);
		return deep;
	}

	[Fact]
	public void ShortOfFunds_SpinAndBoostOpenTheShopOnTheirTabButAFreeSpinGoesAhead()
	{
		UISpinButton button = Find<UISpinButton>("SpinButton");
		P.set_last_bet_lines(9);
		// Leaves exactly 2 coins, less than the 9 x 0.25 = 2.25 total bet.
		P.update_monets(2f - 5000f);
		UISpinButton.AutoMode = true;
		// The refused spin clears auto mode, charges nothing and re-enables the button.
		Slot.SendMessage("Spin");
		Assert.False(UISlotController.isPlaying);
		Assert.False(UISpinButton.AutoMode);
		Assert.Equal(2f, P.get_monets());
		Assert.True(button.GetComponent<Collider>().enabled);
		Engine.Run(0.5f);
		Window_BuyCoins shop = Object.FindObjectOfType<Window_BuyCoins>();
		// After 0.5 s the shop opens on its Coins tab.
		Assert.Equal("Coins", shop.windowData.parameters);
		shop.hide();
		Engine.Run(0.5f);
		// The boost is refused, leaving the counter at 0, and the shop opens on its Crystals tab
		// instead.
		Find<SlotBoostButton>("BoostButton").on_boost("3");
		Assert.Equal(0, P.get_boost_counter());
		Engine.Run(0.5f);
		shop = Object.FindObjectOfType<Window_BuyCoins>();
		Assert.Equal("Crystals", shop.windowData.parameters);
		shop.hide();
		Engine.Run(0.5f);
		Call(P, "set_free_spins_count", 1, false);
		// With one free spin the spin goes ahead despite the low balance. It charges nothing, uses
		// the free spin and opens no shop.
		Spin(1);
		Assert.Equal(2f, P.get_monets());
		Assert.Equal(0, P.get_free_spins_count());
		Assert.Null(Object.FindObjectOfType<Window_BuyCoins>());
	}

	[Fact]
	public void AutoSpinMode_ShowsAllWonLinesAndAStopClickEndsIt()
	{
		UISpinButton button = Find<UISpinButton>("SpinButton");
		P.set_last_bet_lines(9);
		Random.InitState(21);
		button.AutoSpinMode();
		Engine.Run(2f);
		// Lines 4 and 5 win (see J16): both flash at once, without score labels.
		Assert.True(Find<TweenAlpha>("Line_04").enabled);
		Assert.True(Find<TweenAlpha>("Line_05").enabled);
		Assert.False(Find<TweenAlpha>("Line_01").enabled);
		Assert.Null(GameObject.Find("WON_LABEL"));
		// One more second in, auto mode has started the next spin.
		Engine.Run(1f);
		Assert.True(UISlotController.isPlaying);
		// A click during an auto spin stops the reels and ends auto mode together.
		button.SendMessage("OnClick");
		Engine.Frame();
		Assert.False(UISpinButton.AutoMode);
		Assert.False(UISlotController.isPlaying);
		Assert.Equal("SPIN", button.labelSpin.text);
		Assert.True(button.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void BetAndLines_StepsWrapAtTheirEnds()
	{
		BetCountManager bet = Find<BetCountManager>("Bet");
		LinesCountManager lines = Find<LinesCountManager>("Lines");
		// Stepping down from the 0.25 minimum wraps to the 5 maximum, and stepping up from 5 wraps
		// to 0.25.
		bet.on_button_bet_minus();
		Assert.Equal(5f, P.get_last_bet());
		bet.on_button_bet();
		Assert.Equal(0.25f, P.get_last_bet());
		P.set_last_bet(4f);
		bet.on_button_bet();
		Assert.Equal(5f, P.get_last_bet());
		bet.on_button_bet_minus();
		Assert.Equal(4f, P.get_last_bet());
		// Lines wrap the same way, from 1 down to 9 and from 9 up to 1.
		lines.on_button_lines_minus();
		Assert.Equal("9/9", lines.labelLinesCount.text);
		lines.on_button_lines();
		Assert.Equal(1, P.get_last_bet_lines());
		Assert.Equal("1/9", lines.labelLinesCount.text);
	}

	[Fact]
	public void LevelUp_TheBoosterTriplesTheBonusAndLevelFiveQueuesRateUs()
	{
		P.reset_triple_level_bonus_time(false);
		// Three level-ups take the player from level 1 to level 4.
		P.update_level();
		P.update_level();
		P.update_level();
		// Level 4 needs 10 x 4 x 20 x 18 = 14400.
		P.update_experience(14400f);
		Spin(1);
		Assert.Equal(5, P.get_level());
		Window_LevelUp window = Object.FindObjectOfType<Window_LevelUp>();
		// The triple-bonus booster is active, so the bonus reads three times its base.
		Assert.Equal("$1,500", window.labelBonus.text);
		// Only one window sits in the queue while the level-up window is up.
		Assert.Equal(1, WindowManager.WindowsCountInList);
		// Seed 1 on 18 lines of 20: line 12 (2,1,1,1,2) pays four bells, 30 x 20.
		Assert.Equal(5000f - 360f + 600f, P.get_monets());
		Engine.Run(0.5f);
		// 5240 is 5000 - 360 + 600, and the window adds the 1500 bonus once shown.
		Assert.Equal(5240f + 1500f, P.get_monets());
		Engine.Run(10.5f);
		// Once the level-up window closes, the rate-us window opens and the queue is empty.
		Assert.NotNull(Object.FindObjectOfType<Window_RateUs>());
		Assert.Equal(0, WindowManager.WindowsCountInList);
	}

	[Fact]
	public void Double_FourRoundsAtMostAndALossTakesTheWinBack()
	{
		WinDoubleManager doubler = Find<WinDoubleManager>("DoubleButton");
		P.set_last_bet_lines(9);
		Spin(3);
		// Seed 1 wins every round, taking 1.5 to 3, 6, 12 and 24.
		for (int round = 0; round < 4; round++)
		{
			Assert.True(doubler.GetComponent<Collider>().enabled);
			Random.InitState(1);
			doubler.SendMessage("OnClick");
			Engine.Run(0.6f);
		}
		// 1.5 doubled four times is 24; the button then stays down.
		Assert.Equal(5000f - 2.25f + 24f, P.get_monets());
		Assert.Equal("24", doubler.label_win_coins.text);
		// After four rounds the button stays disabled even with a win standing.
		Assert.False(doubler.GetComponent<Collider>().enabled);
		Spin(3);
		// Seed 0 draws 72: the 1.5 just won is taken back.
		Random.InitState(0);
		doubler.SendMessage("OnClick");
		Engine.Run(0.6f);
		// The second spin's charge stays while its 1.5 is removed again, leaving only the first
		// round's 24.
		Assert.Equal(5000f - 4.5f + 24f, P.get_monets());
		Assert.Equal("0", doubler.label_win_coins.text);
		Assert.False(doubler.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void ExtraAnimation_ProlongsTheReelsAfterTheBonusMarks()
	{
		// Seed 114: bonus marks on reels 0 and 1, so reels 2 to 4 turn 2.2 s longer.
		float[] times = StopTimes(114);
		// The reels before the mark run stop on time, and those after it stop late.
		Assert.True(times[1] < 1.5f && times[2] > 3f);
		// Seed 124: marks on reels 1 and 4; no reel after the last mark, so none is prolonged.
		times = StopTimes(124);
		Assert.True(times[4] < 2f);
		// Seed 359: marks on reels 0, 1 and 3; from the third mark's reel on, and the marks animate.
		times = StopTimes(359);
		Assert.True(times[2] < 1.5f && times[3] > 3f);
		// The bonus marks themselves carry a TweenMark child.
		Assert.NotNull(Slot.barabans[0].GetSpritesResult()[0].GetComponentInChildren<TweenMark>());
	}

	static float[] StopTimes(int seed)
	{
		// A slot stays 0 for any reel that never stops within the spin's 4 s.
		float[] times = new float[5];
		float start = Time.time;
		// Records seconds since the spin began, indexed by the reel's id, so ids must lie in 0 to
		// 4.
		UIBaraban.Event record = reel => times[reel.id] = Time.time - start;
		UIBaraban.OnBarababanStop += record;
		Spin(seed, 4f);
		// Unsubscribing keeps later spins from writing into this array.
		UIBaraban.OnBarababanStop -= record;
		return times;
	}

	[Fact]
	public void BonusWindows_CardGuessesPayOrLoseAndTheBonusGameOpensMatch3()
	{
		P.set_last_bet_lines(9);
		// Seed 0 draws a heart, then a clover: red doubles 2.25, clover quadruples 4.5, take pays 18.
		Random.InitState(0);
		// Reel 0's result marks are passed as the window's data.
		WindowManager.show_window(EGameWindow.wnd_bonus_game_card, Slot.barabans[0].GetSpritesResult());
		Window_GameCard card = Object.FindObjectOfType<Window_GameCard>();
		// The stake shown is the 9 x 0.25 = 2.25 total bet.
		Assert.Equal("2.25", card.winAmountLabel.text);
		card.OnClickRed();
		Engine.Run(2.5f);
		Assert.Equal("9", card.x2AmountLabel.text);
		card.OnClickClover();
		Engine.Run(2.5f);
		Assert.Equal("36", card.x2AmountLabel.text);
		card.take_win();
		Engine.Run(5.5f);
		// Taking the win credits 18 and closes the window.
		Assert.Equal(5018f, P.get_monets());
		Assert.Null(Object.FindObjectOfType<Window_GameCard>());
		// A black guess on the heart loses: the window closes without pay.
		Random.InitState(0);
		WindowManager.show_window(EGameWindow.wnd_bonus_game_card, Slot.barabans[0].GetSpritesResult());
		Object.FindObjectOfType<Window_GameCard>().OnClickBlack();
		Engine.Run(3.5f);
		Assert.Null(Object.FindObjectOfType<Window_GameCard>());
		// The balance is unchanged from the earlier take.
		Assert.Equal(5018f, P.get_monets());
		WindowManager.show_window(EGameWindow.wnd_bonus_game);
		Engine.Run(0.5f);
		Object.FindObjectOfType<Window_BonusGame>().SendMessage("on_button_start");
		Engine.Run(0.5f);
		// Pressing start in the bonus game window switches the current screen to match-3.
		Assert.IsType<ScreenMatch3>(ScreenManager.get_current_screen());
	}
}
