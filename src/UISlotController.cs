/*
 * Runs one slot round and what follows it. Spin checks funds, charges the stake unless a free spin
 * is available, starts the model spin and raises OnSpinEvent. When the last reel reports its stop,
 * OnAllBarabansStop settles the win, ages and checks the extra marks, queues result and level-up
 * windows, and then either schedules the next auto spin or shows the window queue, whose close
 * callback spins again. The static isPlaying flag blocks a new spin until the round ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TMPro;

public class UISlotController : MonoBehaviour
{
	/// <summary>
	/// Filled from GameConfData in OnStart; CheckBigMegaWin picks a random entry from it, so the
	/// array needs at least one entry when a feedback-tier win occurs.
	/// </summary>
	public static string[] feedbackClipNames = new string[]{};
	public static UISlotController instance;
	public static bool isPlaying = false;

	public class WinInfo
	{
		public float coins;
		public bool auto_spin_mode;
	}

	public delegate void Event();
	public static event Event OnSpinEvent = null;
	public static event Event OnSpinCancelEvent = null;
	public static event Event OnStopEvent = null;
	public static event Event AnimateBonusEvent = null;
	public static event Event AnimateScatterEvent = null;
	public static event Event OnCanStopEvent = null;

	public delegate void EventWin(WinInfo winInfo);
	public static event EventWin OnWinEvent = null;

	public delegate void EventGameMark(EExtraMarkType markFound, int count);
	public static event EventGameMark OnGameMarkFound = null;

	public TextMeshPro feedbackLabel;
	public UIBaraban[] barabans;
	public UIAtlas InterfaceAtlas;
	public UIAtlas marksAtlas;
	public UIAtlas bonusAtlas;
	public UIAtlas scatAtlas;
	public UIAtlas wildAtlas;
	public UILinesManager m_lines_manager;

	private SlotModel m_slot;
	private Player m_player;
	private bool auto_spin_mode;
	internal bool last_spin_is_free;

	private string feedbackName;

	void Awake()
	{
		instance = this;
		m_player = World.player;
		// The model is built on the first post-fill of a child UITexture rather than in Start, and
		// the null check in OnStart stops later fills from building it again.
		GetComponentInChildren<UITexture>().onPostFill += OnStart;
	}

	void OnStart(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		if (m_slot != null)
			return;
		feedbackClipNames = GameConfData.Instance.m_FeedbacksArray;
		// InitAtlases receives OnInitedSlotModel, which builds the reels through GenerateBarabans.
		m_slot = new SlotModel();
		m_slot.InitAtlases(OnInitedSlotModel);
		m_lines_manager.Init(m_slot, this);
		m_player.set_free_spins_count(m_player.get_free_spins_count(), true);
		m_slot.checkExtra(EExtraMarkType.bonus, m_player.get_extra_bonus_count());
		m_slot.checkExtra(EExtraMarkType.wild, m_player.get_extra_wild_count());
		m_slot.checkExtra(EExtraMarkType.scatter, m_player.get_extra_scatter_count());
		Player.onFreeSpinCountChanged += OnFreespinsCountChanged;
		Player.onExtraMarksCountChanged += OnExtraMarkCountChanged;
		Player.onLinesCountUpdated += OnLinesCountChanged;
		UIBaraban.OnBarababanStop += OnBarababanStop;
	}

	void OnFreespinsCountChanged(int count, bool start)
	{
		SoundManager.PlayBackgroundMusic();
	}

	void OnLinesCountChanged(int lines_count)
	{
		m_lines_manager.ShowCurrentLines(lines_count);
	}

	void OnExtraMarkCountChanged(EExtraMarkType markType, int count)
	{
		m_slot.checkExtra(markType, count);
	}

	void OnInitedSlotModel()
	{
		m_slot.GenerateBarabans(this);
    }

	internal void Spin()
	{
		m_lines_manager.ResetAnimation();

		// The auto mode is copied even when the spin is refused below.
		this.auto_spin_mode = UISpinButton.AutoMode;

		if(isPlaying)
			return;

		bool has_freespin = m_player.get_free_spins_count() > 0;

		// The total stake is the per-line bet times the line count, so 0.5 on 20 lines is 10
		// coins. A free spin skips the funds check and the charge, but experience and total bets
		// still grow by the full stake.
		float sum = m_player.get_last_bet() * m_player.get_last_bet_lines();
		if(sum > m_player.get_monets() && !has_freespin) {
			this.SetAutoSpinMode(false);
			WindowManager.show_window(EGameWindow.wnd_add_found, "Coins", null);

			if(OnSpinCancelEvent != null)
				OnSpinCancelEvent();

			return;
		}

		SoundManager.PlayFX("Spin Button");
		isPlaying = true;

		if(!has_freespin)
			m_player.update_monets(-sum);

		m_player.update_experience(sum);
		m_player.update_total_bets(sum);

		m_slot.Spin(m_player.get_last_bet(), m_player.get_last_bet_lines(), this.barabans, 1f);

		if(OnSpinEvent != null)
			OnSpinEvent();

		// OnCanStopEvent fires 0.2 seconds after the spin starts.
		StartCoroutine(RunStopEvent());
	}

	IEnumerator RunStopEvent()
	{
		yield return new WaitForSeconds(0.2f); // some idle time
		if(OnCanStopEvent != null)
			OnCanStopEvent();
	}

	void OnBarababanStop(UIBaraban baraban)
	{
		// Only the stop of the reel whose id is barabans.Length - 1 ends the round; stops of the
		// other reels are ignored here.
		if(baraban.id == barabans.Length - 1)
		{
			OnAllBarabansStop();
		}
	}

	internal void Stop()
	{
		if(isPlaying)
		{
			m_slot.Stop(barabans);
			SoundManager.PlayFX("stop_button");
		}
	}

	private void OnAllBarabansStop()
	{
		// Set before CheckFreeSpins decrements the count, so it tells whether the spin that just
		// ended used a free spin.
		this.last_spin_is_free = m_player.get_free_spins_count() > 0;

		SoundManager.StopLongFX();
		this.auto_spin_mode = UISpinButton.AutoMode;

		float win_sum = m_slot.GetSpinResult().CalculateWonResult();
		// The free-spin triple is applied before the boost: a 10-coin win on a free spin with
		// boost 2 pays 10 × 3 × 2 = 60, and the boost is used up only when something is won.
		win_sum = CheckFreeSpins(win_sum);

		if(win_sum > 0) {
			win_sum = CheckBoostCounter(win_sum);

			m_player.update_monets(win_sum);
			m_player.update_total_wins(win_sum);
		}

		CheckExtraMarksExpire();
		CheckExtraMarksFound();

		CheckBigMegaWin(win_sum);
		CheckExperience();

		isPlaying = false;

		if(win_sum == 0)
		{
			if(auto_spin_mode)
			{
				// Auto mode goes on by timer only when no window is queued; otherwise
				// OnCloseWindowList starts the next spin once the queued windows close.
				if(WindowManager.WindowsCountInList == 0)
					StartCoroutine("wait_for_second", 0.8f);
				SoundManager.PlayFX("cut_4_nojny");
			}
		} else {
			SoundManager.PlayFX("cash");
 			if(auto_spin_mode)
 			{
				m_lines_manager.ShowAllLines();
				// In auto mode all won lines flash at once and are cleared after 0.5 seconds,
				// while in manual mode they are shown one by one in a loop.
				StartCoroutine("wait_and_hide_win_lines", 0.5f);
				if(WindowManager.WindowsCountInList == 0)
					StartCoroutine("wait_for_second", 1f);
 			} else {
				m_lines_manager.ShowWonLines();
 			}
		}

		if(WindowManager.WindowsCountInList > 0)
		{
			SoundManager.StopFX(feedbackName);
			WindowManager.show_windows_list(OnCloseWindowList);
		}

		if(OnStopEvent != null)
			OnStopEvent();

		if(OnWinEvent != null)
		{
			WinInfo winInfo = new WinInfo();
			winInfo.auto_spin_mode = this.auto_spin_mode;
			winInfo.coins = win_sum;
			OnWinEvent(winInfo);
		}

		SoundManager.StopFX("bonus_rotation");
		SpinCounter.AddSpin();
	}

	private void OnCloseWindowList()
	{
		if(UISpinButton.AutoMode)
		{
			Spin();
		}
	}

	/// <summary>
	/// Each active extra-mark counter loses one per finished spin and never goes below zero.
	/// </summary>
	private void CheckExtraMarksExpire()
	{
		if(m_player.get_extra_bonus_count() > 0) {
			m_player.update_extra_bonus_count(-1);
		}
		if(m_player.get_extra_wild_count() > 0) {
			m_player.update_extra_wild_count(-1);
		}
		if(m_player.get_extra_scatter_count() > 0) {
			m_player.update_extra_scatter_count(-1);
		}
	}

	private void CheckExtraMarksFound()
	{
		// Mark and wild counts are skipped, scatter and bonus counts decide which windows to
		// queue, and any other type is passed to OnGameMarkFound.
		foreach(KeyValuePair<EExtraMarkType, int> item in m_slot.GetSpinResult().CheckExtraMark())
		{
			switch(item.Key)
			{
				case EExtraMarkType.mark:
					break;
					
				case EExtraMarkType.wild:
					break;

				case EExtraMarkType.scatter:
					CheckScatters(item.Value);
					break;

				case EExtraMarkType.bonus:
					CheckBonus(item.Value);
					break;

				default:
					if(OnGameMarkFound != null)
						OnGameMarkFound(item.Key, item.Value);
					break;
			}
		}
	}

	private float CheckFreeSpins(float score)
	{
		if(m_player.get_free_spins_count() > 0) {
			// A win on a free spin is tripled, and the spin uses up one free spin even when
			// nothing is won.
			score *= 3;
			m_player.set_free_spins_count(m_player.get_free_spins_count() - 1, false); 
		}
		return score;
	}

	private float CheckBoostCounter (float score)
	{
		if (m_player.get_boost_counter () > 0) {
			score *= m_player.get_boost_counter ();
			m_player.set_boost_counter (0);
		}
		return score;
	}

	private void CheckScatters(int scatter_count)
	{
		// Three or more scatters queue the free-spin animation window together with the scatter
		// sprites.
		if(scatter_count >= 3)
		{
			WindowManager.add_window_to_show_list(EGameWindow.wnd_free_spin_animation, this.m_slot.GetSpinResult().GetMarksByType(EExtraMarkType.scatter, this), null);
			if (AnimateScatterEvent != null)
				AnimateScatterEvent();
		}
	}

	private void CheckBonus(int bonus_count)
	{
		if(bonus_count >= 3)
		{
			EGameWindow game = World.GetRandomGame();
			// Only the wnd_bonus_game choice turns auto mode off; other randomly chosen games
			// leave it on.
			if(game == EGameWindow.wnd_bonus_game) {
				this.SetAutoSpinMode(false);
			}
			print("show bonus window");
			WindowManager.add_window_to_show_list(game, this.m_slot.GetSpinResult().GetMarksByType(EExtraMarkType.bonus, this), null);
			if (AnimateBonusEvent != null)
				AnimateBonusEvent();
		}
	}

	private void CheckBigMegaWin(float win_sum)
	{
		if(win_sum == 0)
			return;

		float bet = m_player.get_last_bet() * m_player.get_last_bet_lines();

		// The tiers compare the win to the total stake, from the highest down: with a stake of 10
		// and a win of 250, the ratio 25 is tested against megawin, then bigwin, then feedback.
		// Only the feedback tier plays a clip and animates the label instead of queuing a window.
		if(win_sum / bet >= m_slot.megawin) {
			WindowManager.add_window_to_show_list(EGameWindow.wnd_mega_win, null, null);
		} else if(win_sum / bet >= m_slot.bigwin) {
			WindowManager.add_window_to_show_list(EGameWindow.wnd_big_win, null, null);
		} else if(win_sum / bet >= m_slot.feedback) {
			feedbackName = feedbackClipNames[Random.Range(0, feedbackClipNames.Length)];
			SoundManager.PlayFX(feedbackName);
			// The clip name is also the displayed text, with underscores turned into spaces and
			// the result upper-cased, so nice_spin shows as NICE SPIN.
			string feedbackText = feedbackName.Replace('_', ' ').ToUpper();
			
			this.feedbackLabel.text = feedbackText;
			this.feedbackLabel.transform.localScale = new Vector3(0.01f, 0.01f, 1);
			this.feedbackLabel.gameObject.SetActive(true);
			var tweenalpha = TweenAlpha.Begin(this.feedbackLabel.gameObject, 0.5f, 1);
			TweenAlpha.Begin(this.feedbackLabel.transform.GetChild(0).gameObject, 0.5f, 0.5f);
			TweenPosition.Begin(this.feedbackLabel.gameObject, 0.5f, this.feedbackLabel.transform.localPosition + new Vector3(0, 90));
			TweenScale.Begin(this.feedbackLabel.gameObject, 0.5f, new Vector3(0.76f, 0.76f, 1));
			tweenalpha.eventReceiver = this.gameObject;
			tweenalpha.callWhenFinished = "handleFeedback";
		}
	}

	private int handleFeedbackCount;

	/// <summary>
	/// Three steps driven by the alpha tween's finish callback: step 1 keeps the label visible for
	/// one more second, and step 2 fades it out while moving it up another 90 and scaling it to
	/// one. Step 3 hides it, moves it down 180 to undo both rises, and resets the counter.
	/// </summary>
	public void handleFeedback(UITweener sender)
	{
		this.handleFeedbackCount++;
		switch(this.handleFeedbackCount)
		{
			case 1:
				var tweenalpha = TweenAlpha.Begin(this.feedbackLabel.gameObject, 1, 1);
				tweenalpha.eventReceiver = this.gameObject;
				tweenalpha.callWhenFinished = "handleFeedback";
				break;
			
			case 2:
				tweenalpha = TweenAlpha.Begin(this.feedbackLabel.gameObject, 0.5f, 0);
				TweenAlpha.Begin(this.feedbackLabel.transform.GetChild(0).gameObject, 0.5f, 0);
				TweenPosition.Begin(this.feedbackLabel.gameObject, 0.5f, this.feedbackLabel.transform.localPosition + new Vector3(0, 90));
				TweenScale.Begin(this.feedbackLabel.gameObject, 0.5f, Vector3.one);
				tweenalpha.eventReceiver = this.gameObject;
				tweenalpha.callWhenFinished = "handleFeedback";
				break;
			
			case 3:
				this.feedbackLabel.gameObject.SetActive(false);
				this.feedbackLabel.transform.localPosition -= new Vector3(0, 180);

				this.handleFeedbackCount = 0;
				break;
		}
	}

	private void CheckExperience()
	{
		// On level-up, the bet count and experience go to zero by subtracting their current
		// values, so experience above the threshold is not carried into the next level.
		if(m_player.get_experience() >= GameData.experience_for_levelup(m_player.get_level())) {
			m_player.update_num_bets(-m_player.num_bets()); 
			m_player.update_experience(-m_player.get_experience());
			m_player.ceil_monets();
			
			int level = m_player.update_level();
			float minBet = GameData.min_bet(level);
			// The bet is raised to the new level's minimum if it is below it, and the line count
			// is written back with its own value.
			if (m_player.get_last_bet() < minBet) m_player.set_last_bet(minBet);
			m_player.set_last_bet_lines(m_player.get_last_bet_lines());
			
			WindowManager.add_window_to_show_list(EGameWindow.wnd_level_up, null, null);

			if(level == Player.LEVEL_5)
				WindowManager.add_window_to_show_list(EGameWindow.wnd_rate_us, null, null);
		}
	}

	private IEnumerator wait_and_hide_win_lines(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		m_lines_manager.ResetAnimation();
	}

	private IEnumerator wait_for_second(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if(UISpinButton.AutoMode)
		{
			Spin();
		}

		yield return 0;
	}

	internal void SetAutoSpinMode(bool auto_spin)
	{
		UISpinButton.AutoMode = auto_spin;
	}

	internal List<UIBarabanSprite> GetSpritesByType(EExtraMarkType markType)
	{
		List<UIBarabanSprite> sprites = new List<UIBarabanSprite>();
		// Collects the result sprites of every reel whose mark type matches, in reel order.
		foreach (var baraban in this.barabans)
		{
			foreach (var sprite in baraban.GetSpritesResult())
			{
				if(sprite.markInfo.markType == markType)
					sprites.Add(sprite);
			}
		}

		return sprites;
	}

	void OnDestroy()
	{
		// isPlaying is static, so it is cleared here to let a later controller spin.
		UISlotController.isPlaying = false;
		GetComponentInChildren<UITexture>().onPostFill -= OnStart;
		Player.onFreeSpinCountChanged -= OnFreespinsCountChanged;
		Player.onExtraMarksCountChanged -= OnExtraMarkCountChanged;
		Player.onLinesCountUpdated -= OnLinesCountChanged;
		UIBaraban.OnBarababanStop -= OnBarababanStop;
	}
}
