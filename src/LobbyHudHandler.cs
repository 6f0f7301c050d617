/*
 * Keeps the lobby HUD in step with the player model. On start it subscribes to the static Player
 * change events and fills every widget from World.player. After that, each event animates or
 * restyles one widget: experience, coins and gems move by 0.8-second tweens, and the three
 * extra-mark labels swap between the off and on fonts. Button handlers open purchase, settings and
 * help windows, and OnDestroy removes every subscription added in Start.
 */
using TMPro;
using UnityEngine;

public class LobbyHudHandler : MonoBehaviour
{
	public UILabel labelLevel;
	public UILabel labelMoneyCount;
	public TextMeshPro labelGemsCount;
	public TextMeshProFont wsbOff;
	public TextMeshProFont wsbOn;
	public UISlider expProgress;
	public ParticleSystem sliderSpatkes;
	public TextMeshPro scatterState;
	public TextMeshPro wildState;
	public TextMeshPro bonusState;
	private void Start()
	{
		Player.onPlayerExperienceChanged += OnPlayerExperienceChanged;
		Player.onPlayerMoneyChanged += OnPlayerMoneyChanged;
		Player.onCrystalsCountChanged += OnGemsChanged;
		Player.onExtraMarksCountChanged += OnExtraChanged;
		Player.onLevelUpdated += OnLevelChanged;
		InitValues();
	}
	private void InitValues()
	{
		// Each widget is optional, so a null reference skips only that part of the fill; this
		// first fill sets values directly without tweens.
		if (labelLevel != null)
		{
			labelLevel.text = World.player.get_level().ToString();
		}
		if (expProgress != null)
		{
			float levelExperience = GameData.experience_for_levelup(World.player.get_level());
			// The bar shows progress within the current level as a fraction from 0 to 1, e.g. 150
			// experience of 300 needed gives 0.5.
			expProgress.value = World.player.get_experience() / levelExperience;
		}
		if (labelGemsCount != null)
		{
			labelGemsCount.text = $"{World.player.get_crystals_count():0}";
		}
		if (labelMoneyCount != null)
		{
			labelMoneyCount.text = $"{World.player.get_monets():0.##}";
		}
		if (scatterState != null)
		{
			// A count of zero or below picks wsbOff and any positive count picks wsbOn;
			// OnExtraChanged keeps the same rule.
			scatterState.font = ((World.player.get_extra_scatter_count() <= 0) ? wsbOff : wsbOn);
		}
		if (wildState != null)
		{
			wildState.font = ((World.player.get_extra_wild_count() > 0) ? wsbOn : wsbOff);
		}
		if (bonusState != null)
		{
			bonusState.font = ((World.player.get_extra_bonus_count() <= 0) ? wsbOff : wsbOn);
		}
	}
	private void OnPlayerExperienceChanged(float oldValue, float newValue)
	{
		if ((bool)expProgress)
		{
			float levelExperience = GameData.experience_for_levelup(World.player.get_level());
			// Both ends are divided by the current level's requirement, so old 150 and new 240 of
			// 300 tween the bar from 0.5 to 0.8.
			float oldProgress = oldValue / levelExperience;
			float newProgress = newValue / levelExperience;
			TweenValue tweenValue = TweenValue.BeginUISlider(expProgress.gameObject, expProgress.transform, 0.8f, oldProgress, newProgress);
			// Sparkles are lit only on a gain. The tween then calls
			// OnPlayerExperienceIsFinishChanging by name on this object, so renaming that method
			// leaves the sparkles lit.
			if (newValue > oldValue)
			{
				sliderSpatkes.startColor = Color.white;
				tweenValue.eventReceiver = base.gameObject;
				tweenValue.callWhenFinished = "OnPlayerExperienceIsFinishChanging";
			}
		}
	}
	private void OnPlayerExperienceIsFinishChanging()
	{
		sliderSpatkes.startColor = Color.clear;
	}
	private void OnPlayerMoneyChanged(float oldValue, float newValue)
	{
		if (labelMoneyCount != null && oldValue != newValue)
		{
			TweenValue tweenValue = TweenValue.BeginUILabel(labelMoneyCount.gameObject, labelMoneyCount.transform, 0.8f, oldValue, newValue, "{0:0}");
			tweenValue.eventReceiver = base.gameObject;
			// The tween prints whole numbers. When it ends, OnEndTweenMoney rewrites the label
			// from the model with up to two decimals, e.g. 1234.5.
			tweenValue.callWhenFinished = "OnEndTweenMoney";
		}
	}
	private void OnEndTweenMoney()
	{
		if (labelMoneyCount != null)
		{
			labelMoneyCount.text = $"{World.player.get_monets():0.##}";
		}
	}
	private void OnGemsChanged(int oldValue, int newValue)
	{
		if (labelGemsCount != null)
		{
			TweenValue.BeginUITextMeshPro(labelGemsCount.gameObject, labelGemsCount.transform, 0.8f, oldValue, newValue, "{0:0}");
		}
	}
	private void OnExtraChanged(EExtraMarkType markType, int count)
	{
		// The count is the model's new total, not a delta; unlisted mark types are ignored.
		switch (markType)
		{
		case EExtraMarkType.scatter:
			if (scatterState != null)
			{
				scatterState.font = ((count <= 0) ? wsbOff : wsbOn);
			}
			break;
		case EExtraMarkType.wild:
			if (wildState != null)
			{
				wildState.font = ((count <= 0) ? wsbOff : wsbOn);
			}
			break;
		case EExtraMarkType.bonus:
			if (bonusState != null)
			{
				bonusState.font = ((count <= 0) ? wsbOff : wsbOn);
			}
			break;
		}
	}
	private void OnLevelChanged(int level)
	{
		if (labelLevel != null)
		{
			labelLevel.text = World.player.get_level().ToString();
		}
	}
	public void on_button_buy()
	{
		WindowManager.show_window(EGameWindow.wnd_add_found, "Coins");
	}
	public void on_button_gems()
	{
		WindowManager.show_window(EGameWindow.wnd_add_found, "Crystals");
	}
	public void on_button_shop()
	{
		WindowManager.show_window(EGameWindow.wnd_add_found, "Upgrades");
	}
	public void on_button_settings()
	{
		WindowManager.show_window(EGameWindow.wnd_settings);
	}
	public void on_button_help()
	{
		WindowManager.show_window(EGameWindow.wnd_help);
	}
	private void OnDestroy()
	{
		// The Player events are static and outlive this object, so each handler added in Start is
		// removed here; otherwise the events would keep calling a destroyed HUD.
		Player.onPlayerExperienceChanged -= OnPlayerExperienceChanged;
		Player.onPlayerMoneyChanged -= OnPlayerMoneyChanged;
		Player.onCrystalsCountChanged -= OnGemsChanged;
		Player.onExtraMarksCountChanged -= OnExtraChanged;
		Player.onLevelUpdated -= OnLevelChanged;
	}
}
