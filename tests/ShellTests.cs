/*
 * Each test runs on the example's scene, and the constructor calls Game.Start, so every test
 * begins in a new data folder with a reset engine and device and the lobby open; xUnit builds a
 * new instance for every Fact. A test acts by calling game methods, sending Unity messages or
 * releasing the back key. It then advances the engine with Engine.Run or Engine.Frame before it
 * asserts. Private statics are reached through reflection and put back afterwards where they would
 * carry into other tests. The helpers at the end find lobby parts by path, make the timed bonus
 * due, and restart the game in a new assembly load context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using GoogleMobileAds.Api;
using OnePF;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the shell and the lobby (J01-J11) on the example's scene, then the rules they rest on.
/// Level 1 data: timed bonus 500 coins; wheel base prize round(1 + 10/sqrt(5 x 9)) x 10 x 45 = 900,
/// segments x5 x1 x10 x1 x5 x1 x5 x1 x5 x1 x5 x1 x10 x1 x20 x1 x5 x10 x1 x1; 450 experience to level 2.
/// </summary>
public class ShellTests
{
	/// <summary>
	/// xUnit creates this class anew for every test, so each test starts in its own new data folder
	/// with 5000 coins, level 1 and no saved state from any other test.
	/// </summary>
	public ShellTests()
	{
		Game.Start();
	}

	[Fact]
	public void J01_Start_OpensLobbyWithPlayerAndMusic()
	{
		// Besides the screen type, this checks that the lobby object is parented under the screen
		// anchor and that no transition is still running once the start has finished.
		Assert.Equal(EScreen.lobby, ScreenManager.get_current_screen().GetScreenType());
		Assert.Equal("lobby", Lobby.name);
		Assert.Same(ScreenManager.instance.anchor, Lobby.transform.parent);
		Assert.False(Transition.isActive());
		Assert.Equal(5000f, World.player.get_monets());
		// Sources()[0] is the music source, going by the sound holder's child order.
		AudioSource music = Sources()[0];
		Assert.Equal("intro", music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		// The start cancels notification id 1, which is the same id the quit reminder in J03 is
		// scheduled under.
		Assert.Contains(1, AndroidDevice.CancelledNotifications);
	}

	[Fact]
	public void J02_SavedPlayer_FirstStartGetsResetValuesAndChangesComeBack()
	{
		// Kept so that the second Game.Start below opens the same folder and reads back what this
		// first run saved.
		string folder = Engine.DataFolder;
		Player player = World.player;
		// The reset values are already written to PlayerPrefs on a first start, not only held in
		// memory.
		Assert.Equal(5000f, PlayerPrefs.GetFloat(Player.KEY_MONETS));
		Assert.Equal(1, player.get_level());
		Assert.Equal(0.25f, player.get_last_bet());
		Assert.Equal(1, player.get_last_bet_lines());

		// Every player event is hooked before the changes and unhooked right after them, so the
		// list holds one entry per change, in the order they were raised; update_level and the
		// wheel reset come after unhooking and add nothing. Trace: 5000 - 250 gives "money
		// 5000>4750".
		var events = new List<string>();
		Player.EventFloatFloat onMoney = (o, n) => events.Add("money " + o + ">" + n);
		Player.EventIntInt onCrystals = (o, n) => events.Add("crystals " + o + ">" + n);
		Player.EventFloatFloat onBet = (o, n) => events.Add("bet " + o + ">" + n);
		Player.EventFloatFloat onExperience = (o, n) => events.Add("experience " + o + ">" + n);
		Player.EventInt onLines = n => events.Add("lines " + n);
		Player.Event onBoost = () => events.Add("boost");
		Player.EventPurchase onPurchase = sku => events.Add("purchase " + sku);
		Player.onPlayerMoneyChanged += onMoney;
		Player.onCrystalsCountChanged += onCrystals;
		Player.onPlayerBetChanged += onBet;
		Player.onPlayerExperienceChanged += onExperience;
		Player.onLinesCountUpdated += onLines;
		Player.onBoostChanged += onBoost;
		Player.onPurchase += onPurchase;
		player.update_monets(-250);
		player.set_last_bet(0.5f);
		player.set_last_bet_lines(5);
		player.update_experience(40);
		player.set_boost_counter(2);
		player.buy("gems_10");
		Player.onPlayerMoneyChanged -= onMoney;
		Player.onCrystalsCountChanged -= onCrystals;
		Player.onPlayerBetChanged -= onBet;
		Player.onPlayerExperienceChanged -= onExperience;
		Player.onLinesCountUpdated -= onLines;
		Player.onBoostChanged -= onBoost;
		Player.onPurchase -= onPurchase;
		player.update_level();
		player.reset_next_wheel_time();
		// The wheel time is captured here so the check after the restart can compare it exactly.
		DateTime wheel = player.get_next_wheel_time();
		// gems_10: 10 crystals + 10%.
		Assert.Equal(new[] { "money 5000>4750", "bet 0.25>0.5", "lines 5", "experience 0>40", "boost", "crystals 0>11", "purchase gems_10" }, events);

		Game.Start(folder);
		Player again = World.player;
		// This is a new Player object, so every value below must have come back from storage
		// rather than from a shared instance.
		Assert.NotSame(player, again);
		Assert.Equal(4750f, again.get_monets());
		Assert.Equal(11, again.get_crystals_count());
		Assert.Equal(0.5f, again.get_last_bet());
		Assert.Equal(5, again.get_last_bet_lines());
		Assert.Equal(40f, again.get_experience());
		Assert.Equal(2, again.get_boost_counter());
		Assert.Equal(2, again.get_level());
		Assert.Equal(1, again.buy_times());
		Assert.Equal(wheel, again.get_next_wheel_time());
		// The HUD shows the loaded coins straight after the start, with no count-up.
		Assert.Equal("4750", Part<UILabel>("Hud/Coins").text);
	}

	[Fact]
	public void J03_BackKey_ClosesTopWindowThenQuitsWithReminder()
	{
		// From the slots screen, Back returns to the lobby before any window is involved.
		Game.OpenSlots();
		Back();
		Assert.Equal(EScreen.lobby, ScreenManager.get_current_screen().GetScreenType());
		// Two windows are stacked: each Back closes only the top one, settings first, which leaves
		// help open.
		WindowManager.show_window(EGameWindow.wnd_help);
		WindowManager.show_window(EGameWindow.wnd_settings);
		Engine.Run(1f);
		Back();
		Assert.Equal(1, WindowManager.count_window_in_list());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Window_Help>());
		Back();
		Assert.Equal(0, WindowManager.count_window_in_list());
		// With every window closed, the next Back is the one that quits; up to here no quit has
		// been requested.
		Assert.False(Engine.QuitRequested);

		// The reminder is scheduled once per process: let this quit be the first.
		FieldInfo added = typeof(NotificationUtils).GetField("notificationAdded", BindingFlags.NonPublic | BindingFlags.Static);
		// The flag's old value is put back right after the quit, so the process-wide state seen by
		// other tests is unchanged.
		object was = added.GetValue(null);
		added.SetValue(null, false);
		Back();
		added.SetValue(null, was);
		Assert.True(Engine.QuitRequested);
		AndroidDevice.Notification reminder = Assert.Single(AndroidDevice.Notifications);
		Assert.Equal(1, reminder.Id);
		// The delay is three hours, with ten seconds of slack for the time that passes between
		// scheduling and this check; the message names 500 coins, the level 1 timed bonus.
		Assert.InRange(reminder.DelaySeconds, 3 * 3600 - 10, 3 * 3600);
		Assert.Equal("Your free bonus of 500 coins is ready! Come back and collect it.", reminder.Message);
	}

	[Fact]
	public void J04_Windows_ShowListOpensOneAfterAnother()
	{
		var closed = new List<EGameWindow>();
		bool all = false;
		// The close callbacks record each window's type as it closes; all is set only by the
		// list's completion callback.
		WindowManager.add_window_to_show_list(EGameWindow.wnd_help, null, data => closed.Add(data.type));
		WindowManager.add_window_to_show_list(EGameWindow.wnd_add_found, "Crystals", data => closed.Add(data.type));
		Assert.Equal(2, WindowManager.WindowsCountInList);
		// Showing the list opens only the first queued window; the second stays queued until the
		// first closes, so one window is open and one is still counted in the list.
		WindowManager.show_windows_list(() => all = true);
		Engine.Run(1f);
		Window_Help help = UnityEngine.Object.FindObjectOfType<Window_Help>();
		Assert.Equal(1, WindowManager.count_window_in_list());
		Assert.Equal(1, WindowManager.WindowsCountInList);
		// After its opening run the window sits under the screen root at full scale.
		Assert.Same(ScreenManager.get_root().transform, help.transform.parent);
		Assert.Equal(Vector3.one, help.window.localScale);

		// Closing help brings up the queued shop with its "Crystals" parameter, while the
		// completion callback is still waiting.
		WindowManager.press_back();
		Engine.Run(1f);
		Assert.True(help == null);
		Assert.Equal(new[] { EGameWindow.wnd_help }, closed);
		Window_BuyCoins shop = UnityEngine.Object.FindObjectOfType<Window_BuyCoins>();
		Assert.Equal("Crystals", shop.windowData.parameters);
		Assert.False(all);

		WindowManager.press_back();
		Engine.Run(1f);
		Assert.Equal(new[] { EGameWindow.wnd_help, EGameWindow.wnd_add_found }, closed);
		// Completion fires only after the last queued window has closed.
		Assert.True(all);
		Assert.Equal(0, WindowManager.count_window_in_list());
	}

	[Fact]
	public void J05_Sound_PlaysEffectsAndObeysSwitches()
	{
		// The finally block turns both switches back on, because the test shows they survive a
		// restart in the same data folder.
		try
		{
			SoundManager.PlayFX("click");
			// The looping effect takes the second source with volume 0.5 and pitch 1.2; one-shot
			// effects use the sources after it.
			SoundManager.PlayFX("bonus_rotation", true, 0.5f, 1.2f);
			AudioSource[] sources = Sources();
			AudioSource loop = sources[1];
			Assert.True(loop.isPlaying && loop.loop);
			Assert.Equal(("bonus_rotation", 0.5f, 1.2f), (loop.clip.name, loop.volume, loop.pitch));
			Assert.Contains(sources.Skip(2), s => s.clip.name == "click" && s.isPlaying);
			// After 2 units the one-shot click has ended. The loop keeps playing until StopFX
			// stops it below, and StopFX also ends a click that has just been started.
			Engine.Run(2f);
			Assert.DoesNotContain(sources.Skip(2), s => s.isPlaying);
			SoundManager.PlayFX("click");
			SoundManager.StopFX("click");
			SoundManager.StopFX("bonus_rotation");
			Assert.False(loop.isPlaying || sources.Skip(2).Any(s => s.isPlaying));

			// With sound off, PlayFX("cash") starts no source; with music off, source 0 stops.
			SoundManager.set_enable_sound(false);
			SoundManager.PlayFX("cash");
			Assert.DoesNotContain(Sources(), s => s.isPlaying && s.clip.name == "cash");
			SoundManager.set_enable_music(false);
			Assert.False(Sources()[0].isPlaying);
			// Both stay off after a restart: the new start plays nothing, nor does a window opening.
			Restart();
			// Opening help through the HUD plays nothing either, checked across every audio source
			// in the scene.
			GameObject.Find("Hud").SendMessage("on_button_help");
			Assert.DoesNotContain(UnityEngine.Object.FindSceneObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), s => s.isPlaying);
			// A normal start in the same folder, then the slots screen: turning music back on
			// plays that screen's track.
			Game.Start(Engine.DataFolder);
			Game.OpenSlots();
			SoundManager.set_enable_music(true);
			Assert.Equal("game_music", Sources()[0].clip.name);
			Assert.True(Sources()[0].isPlaying);
		}
		finally
		{
			SoundManager.set_enable_music(true);
			SoundManager.set_enable_sound(true);
		}
	}

	[Fact]
	public void J06_LobbyHud_FillsAndFollowsPlayerAndOpensShopTabs()
	{
		// Initial HUD: level 1, 5000 coins, 0 gems, and the wild booster's font off.
		Assert.Equal("1", Part<UILabel>("Hud/Level").text);
		Assert.Equal("5000", Part<UILabel>("Hud/Coins").text);
		Assert.Equal("0", Part<TextMeshPro>("Hud/Gems").text);
		Assert.Equal("wsb_off", Part<TextMeshPro>("Hud/Wild").font.name);

		// Trace: 5000 + 250 = 5250 coins, and 3 gems. The 225 experience gives the slider 0.5 (225
		// of 450), level 2 shows after update_level, and buying wild turns only the wild font on
		// while scatter stays off.
		World.player.update_monets(250);
		World.player.update_crystals_count(3);
		World.player.update_experience(225);
		World.player.update_level();
		World.player.buy("wild");
		// The coin label counts up: after 0.4 it lies strictly between the old and new values, and
		// after 1.0 in all it shows 5250.
		Engine.Run(0.4f);
		Assert.InRange(int.Parse(Part<UILabel>("Hud/Coins").text), 5001, 5249);
		Engine.Run(0.6f);
		Assert.Equal("5250", Part<UILabel>("Hud/Coins").text);
		Assert.Equal("3", Part<TextMeshPro>("Hud/Gems").text);
		Assert.Equal(0.5f, Part<UISlider>("Hud/Experience").value, 3);
		Assert.Equal("2", Part<UILabel>("Hud/Level").text);
		Assert.Equal("wsb_on", Part<TextMeshPro>("Hud/Wild").font.name);
		Assert.Equal("wsb_off", Part<TextMeshPro>("Hud/Scatter").font.name);

		LobbyHudHandler hud = Part<LobbyHudHandler>("Hud");
		// Each shop button opens the shop with a different tab raised to depth 5: buy raises the
		// first tab, shop the third; Back closes the shop before the next button.
		foreach ((string button, int[] depths) in new[] { ("on_button_buy", new[] { 5, 0, 0 }), ("on_button_shop", new[] { 0, 0, 5 }) })
		{
			hud.SendMessage(button);
			Engine.Run(1f);
			Assert.Equal(depths, UnityEngine.Object.FindObjectOfType<Window_BuyCoins>().Tabs.Select(t => t.depth));
			Back();
		}
		// Gems opens the shop on its second tab, and settings and help stack on top of it, so
		// three windows are open.
		hud.SendMessage("on_button_gems");
		hud.SendMessage("on_button_settings");
		hud.SendMessage("on_button_help");
		Engine.Run(1f);
		Assert.Equal(3, WindowManager.count_window_in_list());
		Window_BuyCoins shop = UnityEngine.Object.FindObjectOfType<Window_BuyCoins>();
		Assert.Equal(new[] { 0, 5, 0 }, shop.Tabs.Select(t => t.depth));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Window_Settings>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Window_Help>());
	}

	[Fact]
	public void J07_TimedBonus_ReadyClickCreditsAndCounts()
	{
		// At start the timed bonus is not due yet: the button is disabled and the timer reads a
		// little under three hours.
		BonusByTimerButton bonus = Part<BonusByTimerButton>("BonusButton");
		UIButton button = bonus.GetComponent<UIButton>();
		Assert.False(button.isEnabled);
		Assert.StartsWith("02:59:", bonus.timerView.labelTimer.text);

		Ready();
		Assert.True(button.isEnabled);
		Assert.Equal("READY", bonus.timerView.labelTimer.text);
		// The click disables the button at once. The 500 shows on the panel by 2.5, but the coins
		// are only credited by 8.5 in all: 5000 + 500 = 5500.
		bonus.SendMessage("OnClick");
		Assert.False(button.isEnabled);
		Engine.Run(2.5f);
		Assert.Equal("500", bonus.BonusPanel.transform.GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal(5000f, World.player.get_monets());
		Engine.Run(6f);
		Assert.Equal(5500f, World.player.get_monets());
		// This first claim sets the counter to 1, lights the first of the four counter images and
		// moves the next bonus about three hours ahead.
		Assert.Equal(1, PlayerPrefs.GetInt("BONUS COUNTER"));
		Assert.Equal(new[] { "bonus_counter_on", "bonus_counter", "bonus_counter", "bonus_counter" }, bonus.CounterImages.Select(i => i.spriteName));
		Assert.InRange(World.player.get_next_bonus_time(), DateTime.Now.AddHours(2.9), DateTime.Now.AddHours(3));
		Assert.False(bonus.coinsParticles.activeSelf);
		Assert.False(button.isEnabled);
	}

	[Fact]
	public void J08_Wheel_OpensSpinsCreditsAndCloses()
	{
		Wheel wheel = Wheel.instance;
		Transform openPos = Part<BonusByTimerButton>("BonusButton").openWheelPos;
		// openWheel moves the wheel to this position; setting it away from zero lets the arrival
		// check below be told apart from the rest position.
		openPos.localPosition = new Vector3(0f, 300f, 0f);
		// While the wheel is open both lobby bonus buttons are disabled. Its labels hold one digit
		// per line: 4500 is the base prize of 900 times the first segment's x5, and 18000 is 900
		// times the x20 of the fifteenth.
		wheel.openWheel(openPos);
		Assert.False(Part<BoxCollider>("WheelButton").enabled);
		Assert.False(Part<BoxCollider>("BonusButton").enabled);
		Assert.Equal("4\n5\n0\n0", wheel.winAmountsLabels[0].text);
		Assert.Equal("1\n8\n0\n0\n0", wheel.winAmountsLabels[14].text);
		Engine.Run(0.6f);
		Assert.Equal(openPos.localPosition, wheel.transform.localPosition);
		Assert.True(wheel.spinButton.GetComponent<BoxCollider>().enabled);

		// Seed 18 rolls 13: GREEN1, the third segment (x10), landing at 45 degrees.
		UnityEngine.Random.InitState(18);
		wheel.spinWheel();
		Assert.False(wheel.spinButton.GetComponent<BoxCollider>().enabled);
		// When the spin ends, 900 x10 = 9000 is credited, giving 5000 + 9000 = 14000, and the spin
		// button stays off.
		Engine.Run(9f);
		Assert.Equal(45f, wheel.spiningWheel.transform.localEulerAngles.z, 2);
		Assert.Equal(14000f, World.player.get_monets());
		Assert.Equal("9000", wheel.winLabel.text);
		Assert.False(wheel.spinButton.GetComponent<BoxCollider>().enabled);
		// The wheel goes back to zero, the wheel button comes back, and the next bonus is set
		// about three hours ahead, so the bonus and cards buttons stay off until
		// reset_next_bonus_time(true) makes it due.
		Engine.Run(4f);
		Assert.Equal(Vector3.zero, wheel.transform.localPosition);
		Assert.True(Part<BoxCollider>("WheelButton").enabled);
		Assert.False(wheel.spinButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal("BONUS IN:", wheel.winDescription.text);
		Assert.InRange(World.player.get_next_bonus_time(), DateTime.Now.AddHours(2.9), DateTime.Now.AddHours(3));
		Engine.Run(1f);
		Assert.False(Part<BoxCollider>("BonusButton").enabled);
		Assert.False(Part<BoxCollider>("ScratchCardsButton").enabled);
		World.player.reset_next_bonus_time(true);
		Engine.Run(0.1f);
		Assert.True(Part<BoxCollider>("BonusButton").enabled);
	}

	[Fact]
	public void J09_MoreGames_CachesPromosAndOpensStoreOrApp()
	{
		// The server runs only during the first start, so the lobby fetches the promo list then;
		// everything after that works from the cache in the data folder.
		string served = Path.Combine(Game.Root(), "stubs", "PromoServer", "promo");
		using (Game.PromoServer server = new Game.PromoServer(served))
		{
			Game.Start();
			Engine.Run(1f);
		}
		string cache = Path.Combine(Engine.DataFolder, "promo");
		// Each promo is cached as its index, two underscores and its title, with ".data" added.
		// The file holds the served image bytes, and a PlayerPrefs entry of the same name holds
		// the encoded link, a flag, the package and a kind.
		Assert.Equal(new[] { "0__Lucky Sevens.data", "1__Gem Rush.data", "2__Fruit Party.data" }, Directory.GetFiles(cache).Select(Path.GetFileName).OrderBy(f => f));
		Assert.Equal(File.ReadAllBytes(Path.Combine(served, "gem_rush.png")), File.ReadAllBytes(Path.Combine(cache, "1__Gem Rush.data")));
		Assert.Equal("market%3A%2F%2Fdetails%3Fid%3Dcom.example.gemrush False com.example.gemrush app", PlayerPrefs.GetString("1__Gem Rush.data"));
		// Three promos were stored and the new-label flag is 1, so the promo button and its new
		// label both show.
		Assert.Equal((3, 1), (PlayerPrefs.GetInt("PromoRequestSize"), PlayerPrefs.GetInt("ShowNewLabel")));
		Assert.True(Part<Transform>("Promo/PromoButton").gameObject.activeSelf);
		Assert.True(Part<Transform>("Promo/PromoButton/LabelPromoNew").gameObject.activeSelf);

		// Marking this package as installed changes its item: no download sprite and no scale
		// tween, and a click starts the app instead of opening a link.
		AndroidDevice.InstalledPackages.Add("com.example.gemrush");
		LobbyBackground background = Part<LobbyBackground>("Background");
		background.SendMessage("MoreGames");
		Engine.Run(1f);
		// The first MoreGames shows the panel over the pattern background; the second hides it and
		// brings back the normal background; the third builds the three items again.
		Assert.Equal("lobby_pattern", background.bgSprite.spriteName);
		Assert.True(background.otherGamesButton.GetComponent<BoxCollider>().enabled);
		Dictionary<string, PromoItem> items = background.GetComponentsInChildren<PromoItem>().ToDictionary(i => i.labelName.text);
		Assert.Equal(new[] { "Fruit Party", "Gem Rush", "Lucky Sevens" }, items.Keys.OrderBy(k => k));
		Assert.Equal(new[] { true, false, true }, new[] { "Fruit Party", "Gem Rush", "Lucky Sevens" }.Select(k => items[k].downloadSprite.activeSelf));
		Assert.Equal(Color.green, items["Lucky Sevens"].labelName.color);
		Assert.True(items["Lucky Sevens"].texture.GetComponent<TweenScale>() != null);
		Assert.True(items["Gem Rush"].texture.GetComponent<TweenScale>() == null);

		items["Lucky Sevens"].on_download_clik();
		items["Gem Rush"].on_download_clik();
		Assert.Equal(new[] { "market://details?id=com.example.luckysevens" }, Engine.OpenedUrls);
		Assert.Equal(new[] { "com.example.gemrush" }, AndroidDevice.StartedActivities);
		// Two steps right and one step left leave the scroller at x 8.4.
		OtherGamesScroller scroller = background.GetComponentInChildren<OtherGamesScroller>();
		scroller.moveRight();
		scroller.moveRight();
		scroller.moveLeft();
		Assert.Equal(8.4f, scroller.transform.localPosition.x, 3);

		background.SendMessage("MoreGames");
		Engine.Run(1f);
		Assert.Equal("lobby_bg", background.bgSprite.spriteName);
		Assert.False(background.transform.GetChild(0).gameObject.activeSelf);
		background.SendMessage("MoreGames");
		Engine.Run(1f);
		Assert.Equal(3, background.GetComponentsInChildren<PromoItem>().Length);
		Part<PromoController>("Promo").SendMessage("OpenPromo");
		Assert.Equal("wnd_promo(Clone)", UnityEngine.Object.FindObjectOfType<WindowBase>().name);
	}

	[Fact]
	public void J10_LobbyButtons_PlayOpensSlotsAndBonusButtonsSwitchOff()
	{
		UIButton wheel = Part<UIButton>("WheelButton");
		UIButton cards = Part<UIButton>("ScratchCardsButton");
		// A ping-pong scale tween runs on the cards button; at 0.4 of its 0.8 the scale is off 1,
		// so the later checks show that the click removed the tween and put the scale back.
		TweenScale.Begin(cards.gameObject, 0.8f, Vector3.one * 1.03f).style = UITweener.Style.PingPong;
		Engine.Run(0.4f);
		// Each button is passed as the message argument. After one frame both are disabled and
		// their World flags are false.
		Lobby.SendMessage("on_button_wheel", wheel);
		Lobby.SendMessage("on_button_scratch_cards", cards);
		Engine.Frame();
		Assert.False(wheel.GetComponent<BoxCollider>().enabled || cards.GetComponent<BoxCollider>().enabled);
		Assert.Equal((UIButtonColor.State.Disabled, UIButtonColor.State.Disabled), (wheel.state, cards.state));
		Assert.False(World.GetBool("WHEEL") || World.GetBool("SCRATCH CARDS"));
		Assert.Null(cards.GetComponent<TweenScale>());
		Assert.Equal(1f, cards.transform.localScale.x, 6);

		// Kept because Lobby always follows the current screen; after Play the old lobby is
		// destroyed, and Unity's == reports that as null.
		GameObject lobby = Lobby;
		lobby.SendMessage("on_button_play");
		Engine.Run(1f);
		Assert.Equal(EScreen.slots, ScreenManager.get_current_screen().GetScreenType());
		Assert.True(lobby == null);
		Assert.Equal("game_music", Sources()[0].clip.name);
	}

	[Fact]
	public void J11_Ads_BannerForListedWindowsNoVideoFillAndPurchaseStopsThem()
	{
		// Settings shows the banner, closing settings hides it, and help does not show it at all.
		AdsManager.HideBanner();
		WindowManager.show_window(EGameWindow.wnd_settings);
		Engine.Run(1f);
		Assert.True(BannerShown);
		WindowManager.press_back();
		Engine.Run(1f);
		Assert.False(BannerShown);
		WindowManager.show_window(EGameWindow.wnd_help);
		Engine.Run(1f);
		Assert.False(BannerShown);

		// There is no video fill, so the shop's watch-for-video button stays disabled.
		Assert.False(AdsManager.Instance.IsWatchForVideo);
		WindowManager.show_window(EGameWindow.wnd_add_found, "Coins");
		Engine.Run(1f);
		Assert.False(UnityEngine.Object.FindObjectOfType<Window_BuyCoins>().watchForVideoBtn.isEnabled);

		// A paid pack_1 sets "disable ads" and credits 10000 coins (5000 to 15000); after it, even
		// settings no longer shows the banner.
		GameObject.Find("OpenIABSlots").SendMessage("purchaseSucceededEvent", new Purchase("pack_1"));
		Assert.True(World.GetBool("disable ads"));
		Assert.Equal(15000f, World.player.get_monets());
		WindowManager.show_window(EGameWindow.wnd_settings);
		Engine.Run(1f);
		Assert.False(BannerShown);
	}

	[Fact]
	public void FirstStartAgainstSavedPlayer_KeepsItsValuesAndReadyBonus()
	{
		// The values are written with the engine reset before the game starts, so this first start
		// finds a player already saved.
		string folder = Game.NewFolder();
		Engine.DataFolder = folder;
		Engine.Reset();
		PlayerPrefs.SetFloat(Player.KEY_MONETS, 120f);
		PlayerPrefs.SetInt(Player.KEY_LEVEL, 5);
		// The next bonus time, stored five minutes in the past, makes the bonus ready at start; a
		// counter of 2 lights two images and starts the cards button's tween.
		PlayerPrefs.SetString(Player.KEY_NEXT_BONUS_TIME, DateTime.Now.AddMinutes(-5).ToBinary().ToString());
		PlayerPrefs.SetInt("BONUS COUNTER", 2);
		PlayerPrefs.Save();
		Game.Start(folder);
		Assert.Equal((120f, 5), (World.player.get_monets(), World.player.get_level()));
		Assert.Equal(("120", "5"), (Part<UILabel>("Hud/Coins").text, Part<UILabel>("Hud/Level").text));
		BonusByTimerButton bonus = Part<BonusByTimerButton>("BonusButton");
		Assert.True(bonus.GetComponent<UIButton>().isEnabled);
		Assert.Equal("READY", bonus.timerView.labelTimer.text);
		Assert.Equal(new[] { "bonus_counter_on", "bonus_counter_on", "bonus_counter", "bonus_counter" }, bonus.CounterImages.Select(i => i.spriteName));
		Assert.NotNull(bonus.scratchCardsButton.GetComponent<TweenScale>());

		// Level 5: a bonus of 1000 coins.
		bonus.SendMessage("OnClick");
		// Trace: 120 + 1000 = 1120.
		Engine.Run(8f);
		Assert.Equal(1120f, World.player.get_monets());
	}

	[Fact]
	public void BonusCounter_SecondUnlocksScratchCards_FourthOpensWheelUnlessCardsUsed()
	{
		BonusByTimerButton bonus = Part<BonusByTimerButton>("BonusButton");
		UIButton cards = bonus.scratchCardsButton;
		// A counter of 1 plus one claim gives 2, and this second claim starts the cards tween and
		// lights the second image.
		PlayerPrefs.SetInt("BONUS COUNTER", 1);
		ClaimBonus(bonus);
		Assert.Equal(2, PlayerPrefs.GetInt("BONUS COUNTER"));
		Assert.True(cards.GetComponent<TweenScale>().enabled);
		Assert.Equal("bonus_counter_on", bonus.CounterImages[1].spriteName);
		Assert.True(World.player.get_next_bonus_time() > DateTime.Now.AddHours(2.9));

		// With the cards unused and the counter at 3, the fourth claim wraps the counter to 0,
		// disables the cards button, leaves the next bonus due and opens the wheel with its spin
		// button on and the wheel button off; its second segment shows 900 x1.
		World.SetBool("SCRATCH CARDS", false);
		PlayerPrefs.SetInt("BONUS COUNTER", 3);
		ClaimBonus(bonus);
		Assert.Equal(0, PlayerPrefs.GetInt("BONUS COUNTER"));
		Assert.Equal("bonus_counter_on", bonus.CounterImages[3].spriteName);
		Assert.False(cards.GetComponent<BoxCollider>().enabled);
		Assert.Equal(UIButtonColor.State.Disabled, cards.state);
		Assert.True(World.player.get_next_bonus_time() <= DateTime.Now);
		Assert.False(Part<BoxCollider>("WheelButton").enabled);
		Assert.True(Wheel.instance.spinButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal("9\n0\n0", Wheel.instance.winAmountsLabels[1].text);

		// After this spin all four images are off again and the next bonus lies about three hours
		// ahead.
		Wheel.instance.spinWheel();
		Engine.Run(13f);
		Assert.All(bonus.CounterImages, i => Assert.Equal("bonus_counter", i.spriteName));
		Assert.True(World.player.get_next_bonus_time() > DateTime.Now.AddHours(2.9));
	}

	[Fact]
	public void DoubleBonuses_DoubleTheTimedBonusAndTheWheel()
	{
		// With double bonuses on, the 500 timed bonus shows and is credited as 1000: 5000 + 1000 =
		// 6000.
		World.player.reset_double_bonuses_time(false);
		BonusByTimerButton bonus = Part<BonusByTimerButton>("BonusButton");
		Ready();
		bonus.SendMessage("OnClick");
		Engine.Run(2.5f);
		Assert.Equal("1000", bonus.BonusPanel.transform.GetChild(0).GetComponent<UILabel>().text);
		Engine.Run(6f);
		Assert.Equal(6000f, World.player.get_monets());

		Wheel wheel = Wheel.instance;
		wheel.openWheel(bonus.openWheelPos);
		// The wheel labels are doubled too: 900 x1 x2 = 1800 on the second segment.
		Assert.Equal("1\n8\n0\n0", wheel.winAmountsLabels[1].text);
		Engine.Run(0.6f);
		// Seed 12 rolls 99: RED4, the last segment (x1).
		UnityEngine.Random.InitState(12);
		wheel.spinWheel();
		Engine.Run(9f);
		// Seed 12 lands on x1, credited doubled: 6000 + 1800 = 7800.
		Assert.Equal(7800f, World.player.get_monets());
		Assert.Equal("1800", wheel.winLabel.text);
	}

	[Fact]
	public void OnlyOneInList_RefusesASecondWindowOfATypeTwice()
	{
		bool all = false;
		// A second settings show is refused, and so is the queued settings while one is open. Of
		// the two queued windows only help opens, the queue empties, and completion waits until
		// help closes.
		WindowManager.show_window(EGameWindow.wnd_settings);
		WindowManager.show_window(EGameWindow.wnd_settings);
		Engine.Run(1f);
		Assert.Equal(1, WindowManager.count_window_in_list());
		WindowManager.add_window_to_show_list(EGameWindow.wnd_settings, null, null);
		WindowManager.add_window_to_show_list(EGameWindow.wnd_help, null, null);
		WindowManager.show_windows_list(() => all = true);
		Engine.Run(1f);
		Assert.Equal(2, WindowManager.count_window_in_list());
		Assert.Equal(0, WindowManager.WindowsCountInList);
		Assert.Single(UnityEngine.Object.FindSceneObjectsOfType(typeof(Window_Settings)));
		Assert.False(all);
		WindowManager.press_back();
		Engine.Run(1f);
		Assert.True(all);
		Assert.Equal(1, WindowManager.count_window_in_list());
	}

	[Fact]
	public void Promo_EmptyServerFolderHidesButton_FreshCacheNeedsNoFetch()
	{
		// The server gets an empty folder, so the promo list comes back with no entries.
		string empty = Game.NewFolder();
		Directory.CreateDirectory(empty);
		using (Game.PromoServer server = new Game.PromoServer(empty))
		{
			Game.Start();
			Engine.Run(1f);
			string cache = Path.Combine(Engine.DataFolder, "promo");
			Assert.False(Part<Transform>("Promo/PromoButton").gameObject.activeSelf);
			Assert.Empty(Directory.GetFiles(cache));
			Assert.False(PlayerPrefs.HasKey("PromoTimer"));
			LobbyBackground background = Part<LobbyBackground>("Background");
			background.SendMessage("MoreGames");
			Engine.Run(1f);
			// The panel then holds only the template item, named PromoItem.
			Assert.Equal("PromoItem", Assert.Single(background.GetComponentsInChildren<PromoItem>()).name);

			// A cache of one entry with PromoTimer an hour ahead is set up; the next start shows
			// the button from it, without the new label.
			File.WriteAllBytes(Path.Combine(cache, "0__Old Game.data"), new byte[0]);
			PlayerPrefs.SetString("0__Old Game.data", "market%3A%2F%2Fx False com.example.old app");
			PlayerPrefs.SetInt("PromoRequestSize", 1);
			PlayerPrefs.SetInt("ShowNewLabel", 0);
			PlayerPrefs.SetString("PromoTimer", DateTime.Now.AddHours(1).ToBinary().ToString());
			PlayerPrefs.Save();
			Game.Start(Engine.DataFolder);
			Assert.True(Part<Transform>("Promo/PromoButton").gameObject.activeSelf);
			Assert.False(Part<Transform>("Promo/PromoButton/LabelPromoNew").gameObject.activeSelf);
		}
	}

	[Fact]
	public void SpinCounter_InterstitialTurnEveryNSpinsOnlyWhileAdsOn()
	{
		// The ad stand-in has no fill: the spin count is the only trace of an ad turn.
		FieldInfo spins = typeof(SpinCounter).GetField("spins", BindingFlags.NonPublic | BindingFlags.Static);
		// The count is set to 0 so it starts from a known value, and it is restored at the end for
		// the tests that follow.
		object was = spins.GetValue(null);
		spins.SetValue(null, 0);
		// With one ad every 3 spins the count goes 1, 2, then back to 0; once ads are disabled,
		// four spins count 1 to 4 with no reset.
		PlayerPrefs.SetInt(Player.AD_EVERY_SPIN, 3);
		SpinCounter.AddSpin();
		SpinCounter.AddSpin();
		Assert.Equal(2, spins.GetValue(null));
		SpinCounter.AddSpin();
		Assert.Equal(0, spins.GetValue(null));
		World.SetBool("disable ads", true);
		for (int i = 0; i < 4; i++)
		{
			SpinCounter.AddSpin();
		}
		Assert.Equal(4, spins.GetValue(null));
		spins.SetValue(null, was);
	}

	/// <summary>
	/// Looked up on every use, so after a screen change this is the new screen's object.
	/// </summary>
	static GameObject Lobby
	{
		get { return ScreenManager.get_current_screen_object(); }
	}

	/// <summary>
	/// Finds a child of the current screen by slash path; it throws NullReferenceException if no
	/// such child exists.
	/// </summary>
	static T Part<T>(string path) where T : Component
	{
		return Lobby.transform.Find(path).GetComponent<T>();
	}

	/// <summary>
	/// A new start of the game as a new process makes it: the game's and the scene's assemblies loaded
	/// again, with none of their statics set, on the same engine and data folder.
	/// </summary>
	static void Restart()
	{
		// Build is looked up by name because the SceneBuilder loaded in the new context is a
		// different type from the one compiled into these tests.
		Engine.Reset();
		new Fresh().LoadFromAssemblyName(new AssemblyName("Example")).GetType("SceneBuilder").GetMethod("Build").Invoke(null, null);
		Engine.Run(1f);
	}

	/// <summary>Loads the game's and the scene's assemblies anew; the others, the engine among them, are shared.</summary>
	sealed class Fresh : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			// Returning null sends every other assembly to the default context, so Engine and the
			// Unity types are the ones the test already uses.
			return name.Name == "Slots" || name.Name == "Example" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	/// <summary>The sound holder's sources: music, the long effect, then the effects.</summary>
	static AudioSource[] Sources()
	{
		// In hierarchy order, as GetComponentsInChildren returns them.
		return GameObject.Find("SoundManager").GetComponentsInChildren<AudioSource>();
	}

	/// <summary>The banner the ad stand-in keeps for AdsManager (private there).</summary>
	static bool BannerShown
	{
		// Reads the private banner field of the AdsManager instance.
		get { return ((BannerView)typeof(AdsManager).GetField("banner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdsManager.Instance)).IsShown; }
	}

	static void Back()
	{
		// Releasing Escape is read by the game as back; the run lets the window close or the
		// screen change finish.
		Engine.ReleaseKey(KeyCode.Escape);
		Engine.Run(1f);
	}

	/// <summary>Makes the timed bonus due now; TimerManager reports it in the next frame.</summary>
	static void Ready()
	{
		World.player.reset_next_bonus_time(true);
		Engine.Frame();
	}

	static void ClaimBonus(BonusByTimerButton bonus)
	{
		Ready();
		bonus.SendMessage("OnClick");
		// Callers check the counter, its images and the next bonus time only after this run.
		Engine.Run(8f);
	}
}
