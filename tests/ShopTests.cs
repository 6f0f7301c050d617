/*
 * As in the shell tests, each test starts from Game.Start in the constructor. The numbered tests
 * open windows through WindowManager, drive them by calling their methods or sending messages, and
 * check labels, coins and saved values. The later tests build components on new GameObjects to
 * reach branches the scene leaves alone. Private fields, setters and static events are reached
 * through reflection in the helpers at the end, which also write texture bundles into streaming
 * assets, set components up before their Awake, and wire a price list manager by its field names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;
using OnePF;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The shop, windows, resources and helpers (J24-J35), then the rules they rest on. Level 1: 9 lines,
/// max bet 5, level-up bonus 45, bonus 500 coins. Packs: pack_2 55,000 +10%, pack_3 120,000 +20%
/// (most popular), pack_5 (best value); gems_10 10 +10%, gems_20 20 +20%, gems_50 50 +50%.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// A new instance for each test, so each starts in a new data folder with 5000 coins at level
	/// 1.
	/// </summary>
	public ShopTests()
	{
		Game.Start();
	}

	[Fact]
	public void J24_PriceLists_CoinsAndGemsLinesMarksAndWheelBonus()
	{
		// The 10% wheel purchase bonus goes through the private setter and must be in place before
		// the window opens, so that the coin lines count up to it.
		SetWheelBonus(10);
		WindowManager.show_window(EGameWindow.wnd_add_found, "Crystals");
		Engine.Frame();
		Window_BuyCoins w = Object.FindObjectOfType<Window_BuyCoins>();
		// The "Crystals" parameter raises the second tab; the coin list shows 6 lines and the gem
		// list 4.
		Assert.Equal(new[] { 0, 5, 0 }, w.Tabs.Select(t => t.depth));
		Assert.Equal(6, Lines(w.gridCosts));
		Assert.Equal(4, Lines(w.gridCostsGems));
		// price_18 is pack_3: 120,000 plus 20% is 144,000, at $9.99, and it is marked most
		// popular; price_16 carries best value, and price_19 has no mark at all.
		Transform pack3 = w.gridCosts.transform.Find("price_18");
		Assert.Equal("120,000", Text(pack3, "Coins"));
		Assert.Equal("+20%", Text(pack3, "Percent"));
		Assert.Equal("=     144,000", Text(pack3, "Total"));
		Assert.Equal("$9.99", Text(pack3, "Cost"));
		Assert.Equal("most popular", pack3.Find("UISprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("best value", w.gridCosts.transform.Find("price_16/UISprite").GetComponent<UISprite>().spriteName);
		Assert.Null(w.gridCosts.transform.Find("price_19/UISprite"));
		// The gems_20 line: 20 crystals plus 20% gives 24.
		Transform gems20 = w.gridCostsGems.transform.Find("price_18");
		Assert.Equal("20% OFF", Text(gems20, "Percent"));
		Assert.Equal("+  24 Crystals", Text(gems20, "Total"));
		Assert.Equal("crystal_3", gems20.Find("Crystal").GetComponent<UISprite>().spriteName);
		Assert.Equal("Recommended!", Text(gems20, "UILabel"));

		// The wheel's +10% shows on the badge, then every coin line counts up to its new percent.
		Engine.Run(2f);
		Assert.True(w.wheelBonus.gameObject.activeSelf);
		Assert.Equal("+10%", w.labelBonusPercent.text);
		// After the count-up pack_3 reads 20% + 10% = 30%, and 120,000 x 1.3 = 156,000.
		Assert.Equal("+30%", Text(pack3, "Percent"));
		Assert.Equal("=      156,000", Text(pack3, "Total"));

		// The gems window has its own list with the same 4 gem lines.
		Window_BuyGems g = Open<Window_BuyGems>(EGameWindow.wnd_add_gems);
		Engine.Run(1f);
		Assert.Equal(4, Lines(g.gridCosts));
		Assert.Equal("+  80 Crystals", Text(g.gridCosts.transform.Find("price_17"), "Total"));

		// Opened with no tab, a tab click raises that tab.
		w.hide();
		g.hide();
		Engine.Run(1f);
		// Opened without a parameter, no tab is raised at first; goToTab then raises the third.
		WindowManager.show_window(EGameWindow.wnd_add_found);
		Engine.Frame();
		w = Object.FindObjectOfType<Window_BuyCoins>();
		w.goToTab(w.Tabs[2]);
		Assert.Equal(new[] { 0, 0, 5 }, w.Tabs.Select(t => t.depth));
	}

	[Fact]
	public void J25_Purchases_UnpaidIsRefusedAndAPaidOneCreditsTurnsAdsOffAndRefreshes()
	{
		// Failures are caught on the public event; each game purchase call fails with code 1 and
		// the no-billing message.
		var failed = new List<string>();
		Action<int, string> onFailed = (code, message) => failed.Add(code + " " + message);
		OpenIABEventManager.purchaseFailedEvent += onFailed;
		Window_BuyCoins w = Open<Window_BuyCoins>(EGameWindow.wnd_add_found, "Coins");
		Transform pack2 = w.gridCosts.transform.Find("price_19");
		// A loose toggle is passed to on_select_purchase as the line's check box.
		UIToggle toggle = new GameObject("Toggle").AddComponent<UIToggle>();
		toggle.value = true;
		// The first buy has nothing selected, and the second follows a tab change that cleared the
		// toggle. Neither adds a failure, since the list holds exactly four: from pack_2's line,
		// the third buy button, the wild booster and triple level.
		w.on_button_buy();
		pack2.SendMessage("on_select_purchase", toggle);
		w.goToTab(w.Tabs[1]);
		w.on_button_buy();
		Assert.False(toggle.value);
		pack2.SendMessage("on_select_purchase", toggle);
		w.on_button_buy();
		new GameObject("Button (buy)_3").AddComponent<BuyButtonCommands>().SendMessage("on_click");
		w.GetComponentInChildren<Window_ExtraShop>().on_select_wild(null);
		w.on_button_buy();
		w.tripleLevel();
		OpenIABEventManager.purchaseFailedEvent -= onFailed;
		Assert.Equal(new[] { "pack_2", "pack_3", "wild", "triple_level_bonus" }.Select(s => "1 purchase of " + s + " not paid: no billing service"), failed);
		Assert.Equal(5000f, World.player.get_monets());
		Assert.False(World.GetBool("disable ads"));

		// Raising the private success event credits pack_2, 55,000 + 10% = 60,500, and the wild
		// booster adds 10 extra wilds.
		Raise("purchaseSucceededEvent", new Purchase("pack_2"));
		Raise("purchaseSucceededEvent", new Purchase("wild"));
		Engine.Frame();
		Assert.Equal(5000f + 60500f, World.player.get_monets());
		Assert.Equal(10, World.player.get_extra_wild_count());
		Assert.True(World.GetBool("disable ads"));
		// The list is rebuilt: the old pack_2 line object is destroyed, and six lines show again.
		Assert.True(pack2 == null);
		Assert.Equal(6, Lines(w.gridCosts));
		Assert.Equal("10", w.GetComponentInChildren<Window_ExtraShop>().labelWildCount.text);
		// pack_name is static, so it is cleared here and no choice carries into later tests.
		Window_BuyCoins.pack_name = string.Empty;
	}

	[Fact]
	public void J26_Settings_SwitchesAreKeptAndSpeedSnapsPlaysAndIsSet()
	{
		// Defaults: both switches on and speed 0.5.
		Window_Settings w = Open<Window_Settings>(EGameWindow.wnd_settings);
		Assert.True(w.checkboxMusic.isChecked && w.checkboxSound.isChecked);
		Assert.Equal(0.5f, w.spinSpeedSlider.value);
		// The slider snaps: 0.8 goes to 1 with the faster sound and 0.2 goes to 0 with the normal
		// one, and the snapped value is saved as SPEED.
		w.SpeedConfig(0.8f);
		Assert.True(Playing("Speed Faster"));
		Engine.Run(0.5f);
		Assert.Equal(1f, w.spinSpeedSlider.value);
		Assert.Equal(1f, PlayerPrefs.GetFloat("SPEED"));
		w.SpeedConfig(0.2f);
		Assert.True(Playing("Speed Normal"));
		Engine.Run(0.5f);
		Assert.Equal(0f, w.spinSpeedSlider.value);
		Assert.Equal(0f, PlayerPrefs.GetFloat("SPEED"));

		w.SendMessage("OnCheckMusic", false);
		w.SendMessage("OnCheckSound", false);
		Assert.False(SoundManager.enable_music || SoundManager.enable_sound);
		// After Engine.Reset both switches still read 0, with 1 as the fallback when a key is
		// absent, so they were saved.
		Engine.Reset();
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND", 1));

		// The plain settings panel shows the switches as kept and turns them back on.
		GameObject go = new GameObject("Settings");
		// The object stays inactive while its fields are set, so the controller's start-up finds
		// them; the checkboxes then start unchecked from the saved zeros.
		go.SetActive(false);
		SettingsController settings = go.AddComponent<SettingsController>();
		settings.checkboxMusic = go.AddComponent<UICheckbox>();
		settings.checkboxSound = new GameObject("Sound").AddComponent<UICheckbox>();
		go.SetActive(true);
		Assert.False(settings.checkboxMusic.startsChecked || settings.checkboxSound.startsChecked);
		// Turning both back on writes 1 again.
		go.SendMessage("OnCheckMusic", true);
		go.SendMessage("OnCheckSound", true);
		Assert.True(SoundManager.enable_music && SoundManager.enable_sound);
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC"));
	}

	[Fact]
	public void J27_SmallWindows_RateOutOfCoinsHelpPresentBannerLevelUp()
	{
		// Rate opens the store page for the app's bundle id and then closes the window.
		Window_RateUs rate = Open<Window_RateUs>(EGameWindow.wnd_rate_us);
		rate.on_rate();
		Engine.Run(1f);
		Assert.Equal(new[] { "market://details?id=com.example.slots" }, Engine.OpenedUrls);
		Assert.True(rate == null);

		Window_OutOfCoins outOfCoins = Open<Window_OutOfCoins>(EGameWindow.wnd_out_of_coins);
		// Out-of-coins closes itself and opens the shop on its first tab; goToTab then moves the
		// raise to the third.
		outOfCoins.OpenBuyCoins();
		Engine.Run(1f);
		Assert.True(outOfCoins == null);
		Window_BuyCoins buy = Object.FindObjectOfType<Window_BuyCoins>();
		Assert.Equal(5, buy.Tabs[0].depth);
		buy.goToTab(buy.Tabs[2]);
		Assert.Equal(0, buy.Tabs[0].depth);
		Assert.Equal(5, buy.Tabs[2].depth);
		buy.hide();

		Assert.NotNull(Open<Window_Help>(EGameWindow.wnd_help));
		Window_ExtraPresent present = Open<Window_ExtraPresent>(EGameWindow.wnd_extra_marks_present);
		// The present window is still open at 4 and gone by 6.
		Engine.Run(4f);
		Assert.True(present != null);
		Engine.Run(2f);
		Assert.True(present == null);

		var texture = new Texture2D(64, 32);
		// The banner shows the given texture at its own size and puts the close button at half its
		// width and height, 32 and 16; a click opens its URL, closes the window and destroys the
		// texture.
		Window_Banner banner = Open<Window_Banner>(EGameWindow.wnd_banner, new DTO.Banner { texture = texture, url = "https://example.com/offer" });
		Assert.Same(texture, banner.bannerTexture.mainTexture);
		Assert.Equal(new[] { 64, 32 }, new[] { banner.bannerTexture.width, banner.bannerTexture.height });
		Assert.Equal(new Vector3(32f, 16f, 0f), banner.buttonClose.transform.localPosition);
		banner.SendMessage("OnBannerClick");
		Engine.Run(1f);
		Assert.Equal("https://example.com/offer", Engine.OpenedUrls.Last());
		Assert.True(banner == null && texture == null);

		// At level 1 the level-up window shows 9 lines and bet 5, and it credits the 45 bonus:
		// 5000 + 45 = 5045.
		Window_LevelUp up = Open<Window_LevelUp>(EGameWindow.wnd_level_up);
		Assert.Equal("1", up.labelsLevel[0].text);
		Assert.Equal("MAX LINES: 9", up.labelMaxLines.text);
		Assert.Equal("MAX BET: 5", up.labelMaxBet.text);
		Assert.Equal("$45", up.labelBonus.text);
		Assert.Equal(5045f, World.player.get_monets());
	}

	[Fact]
	public void J28_QAPanel_EachButtonDoesItsJob()
	{
		// QAPanel lives on the slots screen.
		Game.OpenSlots();
		QAPanel qa = Object.FindObjectOfType<QAPanel>();
		qa.big_win();
		qa.mega_win();
		qa.rate_us();
		qa.bonus_game();
		Engine.Run(1f);
		Assert.NotNull(Object.FindObjectOfType<Window_WinBigWin>());
		Assert.NotNull(Object.FindObjectOfType<Window_WinMegaWin>());
		Assert.NotNull(Object.FindObjectOfType<Window_RateUs>());
		// Any of the three bonus game windows is accepted.
		Assert.Contains(Object.FindSceneObjectsOfType(typeof(WindowBase)).Cast<WindowBase>().Select(x => x.GetWindowType()),
			t => t == EGameWindow.wnd_bonus_game_box || t == EGameWindow.wnd_bonus_game_card || t == EGameWindow.wnd_bonus_game);

		// level_up sets experience to 450, what level 1 needs; all_boosters turns all three
		// boosters on, so none of them reads as expired.
		qa.level_up();
		Assert.Equal(450f, World.player.get_experience());
		qa.all_boosters();
		Assert.False(World.player.get_if_triple_level_bonus_expire() || World.player.get_if_double_earnings_expire() || World.player.get_if_double_bonuses_expire());

		// The lobby claims the bonus at once (doubled by the boosters) and, as the fourth, opens the wheel.
		qa.wheel();
		// The wheel button takes the game to the lobby and claims the bonus doubled, 5000 + 1000,
		// with the wheel's spin button ready.
		Engine.Run(10f);
		Assert.Equal(EScreen.lobby, ScreenManager.get_current_screen().GetScreenType());
		Assert.Equal(6000f, World.player.get_monets());
		Assert.Equal(UIButtonColor.State.Normal, Object.FindObjectOfType<Wheel>().spinButton.state);
		// qa is a static flag; it is cleared so later tests run without it.
		BonusByTimerButton.qa = false;
	}

	[Fact]
	public void J29_Reminder_CancelledAtStartScheduledOnceAtQuitInTheLanguage()
	{
		// Cancelled by the component's start and by the lobby's load.
		Assert.Equal(new[] { 1, 1 }, AndroidDevice.CancelledNotifications);
		// The same flag reset as in the shell test: two Quit calls still give only one
		// notification.
		FieldInfo added = typeof(NotificationUtils).GetField("notificationAdded", BindingFlags.NonPublic | BindingFlags.Static);
		object was = added.GetValue(null);
		added.SetValue(null, false);
		// The language is Russian while quitting, so the reminder text is Russian; English is set
		// back before the checks.
		Localization.language = "Russian";
		Application.Quit();
		Application.Quit();
		Localization.language = "English";
		added.SetValue(null, was);
		AndroidDevice.Notification reminder = Assert.Single(AndroidDevice.Notifications);
		Assert.Equal("Slots", reminder.Title);
		Assert.Equal("Ваш бесплатный бонус 500 монет готов! Возвращайтесь и заберите его.", reminder.Message);
		Assert.InRange(reminder.DelaySeconds, 3 * 3600 - 10, 3 * 3600);
	}

	[Fact]
	public void J30_Resources_FromResourcesOrBundleToEveryCallerThenUnloaded()
	{
		// The resources are copied first, so this test can move a prefab out of them without
		// touching the shipped folder.
		Game.CopyResources();
		var got = new List<object>();
		// Two requests for a Resources texture both get the same object before the next line runs.
		ResourcesDownloader.Download("game_box_2", EResourceType.texture, (s, e) => got.Add(s));
		ResourcesDownloader.Download("game_box_2", EResourceType.texture, (s, e) => got.Add(s));
		Texture2D box = Resources.Load<Texture2D>("game_box_2");
		Assert.Equal(new object[] { box, box }, got);

		string name = Bundle(48, 24);
		var first = new List<object>();
		var second = new List<object>();
		// Two requests for one bundle share a single downloader object named after it; both
		// callbacks get the same texture, which is cached, and the object is gone afterwards.
		ResourcesDownloader.Download(name, EResourceType.texture, (s, e) => first.Add(s));
		ResourcesDownloader.Download(name, EResourceType.texture, (s, e) => second.Add(s));
		Assert.NotNull(GameObject.Find(name + "Res Downloader"));
		Engine.Run(0.5f);
		Texture2D texture = Assert.IsType<Texture2D>(second.Single());
		Assert.Equal(new object[] { texture }, first);
		Assert.Equal(new[] { name, "48", "24" }, new[] { texture.name, texture.width.ToString(), texture.height.ToString() });
		Assert.Same(texture, ResourcesDownloader.GetFromCache(name));
		Assert.Null(GameObject.Find(name + "Res Downloader"));

		// After a failed bundle the next request fetches it again.
		string later = Bundle(8, 8);
		// The folder is hidden during the first request so that request fails; the retry finds it
		// again, so a failure is not kept.
		string folder = Path.Combine(Application.streamingAssetsPath, later);
		Directory.Move(folder, folder + "_");
		ResourcesDownloader.Download(later, EResourceType.texture, null);
		Engine.Run(0.5f);
		Directory.Move(folder + "_", folder);
		var retried = new List<object>();
		ResourcesDownloader.Download(later, EResourceType.texture, (s, e) => retried.Add(s));
		Engine.Run(0.5f);
		Assert.IsType<Texture2D>(retried.Single());

		// Unloading clears the cache entries and, after a frame, destroys both textures.
		ResourcesDownloader.Unload(name, EResourceType.texture);
		ResourcesDownloader.Unload("game_box_2", EResourceType.texture);
		Engine.Frame();
		Assert.Null(ResourcesDownloader.GetFromCache(name));
		Assert.True(texture == null && box == null);

		// MarksAtlas in a bundle: the reels are built only once every mark has its atlas.
		string bundle = Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "MarksAtlas")).FullName;
		// MarksAtlas moves out of Resources into a bundle folder, ForgetResources drops the cached
		// copy, and seed 1 fixes the marks on the reels.
		File.Move(Path.Combine(Engine.ResourcesFolder, "Atlases", "MarksAtlas.prefab"), Path.Combine(bundle, "MarksAtlas.prefab"));
		Game.ForgetResources();
		UnityEngine.Random.InitState(1);
		Game.OpenSlots();
		Assert.All(UISlotController.instance.GetComponentsInChildren<UIBarabanSprite>(), s => Assert.NotNull(s.atlas));
	}

	[Fact]
	public void J31_Config_ReadsNamesIdsFeedbacksAndLabelShift()
	{
		// Each value is a public field of the config singleton, read through Conf.
		Assert.Equal("Slots", Conf("m_AppName"));
		Assert.Equal("com.example.slots", Conf("m_BundleAndroid"));
		Assert.Equal("com.example.slots", Conf("m_BundleIOS"));
		Assert.Equal("1.0", Conf("m_BundleVersion"));
		Assert.Equal(1, Conf("m_VersionCode"));
		Assert.Equal(new[] { "great_win", "awesome", "fantastic" }, Conf("m_FeedbacksArray"));
		Assert.Equal("0", Conf("m_ExtraLabelShift"));
	}

	[Fact]
	public void J32_Languages_PopupListsLanguagesAndSwitches()
	{
		// The object stays inactive while the components are added, so LanguageSelection starts
		// with the popup in place; after a frame it lists both languages, and setting the value
		// switches Localization.
		GameObject go = new GameObject("Language");
		go.SetActive(false);
		UIPopupList list = go.AddComponent<UIPopupList>();
		go.AddComponent<LanguageSelection>();
		go.SetActive(true);
		Engine.Frame();
		Assert.Equal(new[] { "English", "Russian" }, list.items);
		Assert.Equal("English", list.value);
		list.value = "Russian";
		Assert.Equal("Ваши &bonus_coins бесплатных монет ждут вас!", Localization.Get("lbl_notif"));
		list.value = "English";
		Assert.Equal("English", Localization.language);
	}

	[Fact]
	public void J33_AndroidHelpers_AppsNetworkTabletUserIdAndPurchase()
	{
		// With two packages installed and a mobile network: LaunchApp starts the activity, the
		// list returns them in that order, the device is connected and is not a tablet. After
		// disconnecting with a large screen, the network name is empty and a new AndroidConfig
		// reports a tablet.
		AndroidDevice.InstalledPackages.AddRange(new[] { "com.example.poker", "com.example.bingo" });
		AndroidDevice.NetworkType = "MOBILE";
		var android = new AndroidConfig();
		android.LaunchApp("com.example.bingo");
		Assert.Equal(new[] { "com.example.bingo" }, AndroidDevice.StartedActivities);
		Assert.Equal(new[] { "com.example.poker", "com.example.bingo" }, android.ListAppsOnDeviceFromList());
		Assert.Equal("MOBILE", android.getNetworkTypeName());
		Assert.True(android.isConnected());
		Assert.False(android.isTablet());
		AndroidDevice.Connected = false;
		AndroidDevice.LargeScreen = true;
		Assert.False(android.isConnected());
		Assert.Equal(string.Empty, android.getNetworkTypeName());
		Assert.True(new AndroidConfig().isTablet());

		// The id comes back from salt, IV and cipher text with the password's key.
		byte[] all = Convert.FromBase64String(android.getEncryptedUserId("secret"));
		// Layout: a 16-byte salt, a 16-byte IV, then the cipher text; the key is PBKDF2 with
		// SHA-256, 10000 iterations and 32 bytes.
		Aes aes = Aes.Create();
		aes.Key = Rfc2898DeriveBytes.Pbkdf2("secret", all[..16], 10000, HashAlgorithmName.SHA256, 32);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, Encoding.UTF8.GetString(aes.DecryptCbc(all[32..], all[16..32])));

		// The purchase wrapper is created through reflection, and resolution 2 ends up in the Java
		// object's field.
		AndroidJavaObject java = AndroidDevice.NewPurchase("pack_4");
		Type type = typeof(World).Assembly.GetType("GoogleMobileAds.Android.CustomInAppPurchase");
		var purchase = (ICustomInAppPurchase)Activator.CreateInstance(type, java);
		Assert.Equal("pack_4", purchase.ProductId);
		purchase.RecordResolution((PurchaseResolutionType)2);
		Assert.Equal(2, java.Get<int>("resolution"));
	}

	[Fact]
	public void J34_GameRules_LevelsBetsAndAdvertiserRates()
	{
		// Max lines rises by 3 a level up to 20 at level 5 and stays at 20 at level 30; at level 3
		// bets run from 0.75 to 15 with a level-up bonus of 225.
		Assert.Equal(new[] { 9, 12, 15, 18, 20, 20 }, new[] { 1, 2, 3, 4, 5, 30 }.Select(GameData.max_lines));
		Assert.Equal(15f, GameData.max_bet(3));
		Assert.Equal(0.75f, GameData.min_bet(3));
		Assert.Equal(225f, GameData.levelup_bonus(3));
		Assert.Equal(1000f, GameData.revard_for_levelup(4));
		Assert.Equal(450f, GameData.experience_for_levelup(1));
		// experience_on_level(3) adds the needs of levels 1 and 2: 450 + 2400.
		Assert.Equal(450f + 2400f, GameData.experience_on_level(3));
		Assert.Equal(30, GameData.num_of_bets_for_levelup(3));
		Assert.Equal(new[] { 2f, 5f }, new[] { GameData.bet_by_num_and_levelup(3, 2), GameData.bet_by_num_and_levelup(9, 1) });
		Assert.Equal(500, GameData.museum_bonus());

		// Rates of 20/20/60 are rescaled over the two remaining advertisers: each is 20 of 40, so
		// 50%, and the third becomes 0; with seed 5, 100 draws give only those two.
		var ads = new AdsRate(20, 20, 60, 0, 0, 0, 0, 0, 0);
		ads.CulculatePresenetByRemaining(new List<AdsRate.Advertisers> { AdsRate.Advertisers.Admob, AdsRate.Advertisers.Applovin });
		Assert.Equal(new[] { 50f, 50f, 0f }, new[] { "admobRate", "applovinRate", "chartboostRate" }.Select(f => Rate(ads, f)));
		UnityEngine.Random.InitState(5);
		var seen = Enumerable.Range(0, 100).Select(i => ads.GetRandomAdvertiser()).Distinct().OrderBy(a => a);
		Assert.Equal(new[] { AdsRate.Advertisers.Admob, AdsRate.Advertisers.Applovin }, seen);
	}

	[Fact]
	public void J35_SmallComponents_FpsTimerActivateLightsFadesTweenMark()
	{
		// With a 0.45 interval the label reads 12.00 after 0.6.
		UILabel fps = new GameObject("Fps").AddComponent<UILabel>();
		FPSCounter counter = fps.gameObject.AddComponent<FPSCounter>();
		counter.label = fps;
		counter.updateInterval = 0.45f;
		Engine.Run(0.6f);
		Assert.Equal("12.00", fps.text);

		GameObject target = new GameObject("Target");
		GameObject button = new GameObject("Button");
		// A timer of 2: at 0.5 the label shows 1 and the target is still active; by 1.5
		// UIButtonActivate has set it to false, and once turned on again it stays on.
		UIButtonTimer timer = button.AddComponent<UIButtonTimer>();
		timer.timer = 2;
		timer.timerLabel = new GameObject("Label").AddComponent<UILabel>();
		UIButtonActivate activate = button.AddComponent<UIButtonActivate>();
		activate.target = target;
		activate.state = false;
		Engine.Run(0.5f);
		Assert.Equal("1", timer.timerLabel.text);
		Assert.True(target.activeSelf);
		Engine.Run(1f);
		Assert.False(target.activeSelf);
		target.SetActive(true);
		Engine.Run(1f);
		Assert.True(target.activeSelf);

		// SetLightAmount writes the light's intensity directly.
		LightsOnWheel lights = new GameObject("Lights").AddComponent<Light>().gameObject.AddComponent<LightsOnWheel>();
		lights.SetLightAmount(0.7f);
		Assert.Equal(0.7f, lights.GetComponent<Light>().intensity);

		ParticleSystem particles = new GameObject("Sparks").AddComponent<ParticleSystem>();
		particles.gameObject.AddComponent<ParticleSystemRenderer>();
		particles.SetParticles(new[] { new ParticleSystem.Particle { color = new Color32(200, 100, 50, 250) } }, 1);
		// Destroy removes its object between 2.9 and 3.4; DestroyAdative keeps its own until
		// somewhere between 3.4 and 10.4.
		particles.gameObject.AddComponent<Destroy>();
		var glow = new GameObject("Glow").AddComponent<ParticleSystem>();
		glow.gameObject.AddComponent<DestroyAdative>();
		Engine.Run(2.9f);
		Assert.True(particles != null);
		Engine.Run(0.5f);
		Assert.True(particles == null);
		Assert.True(glow != null);
		Engine.Run(7f);
		Assert.True(glow == null);

		GameObject mark = new GameObject("Mark");
		// The scale is 2.4 at 0.4, then 2 with the component gone by 0.9.
		TweenMark.Begin(mark, new Vector3(2f, 2f, 1f));
		Engine.Run(0.4f);
		Assert.Equal(2.4f, mark.transform.localScale.x, 3);
		Engine.Run(0.5f);
		Assert.True(mark.GetComponent<TweenMark>() == null);
		Assert.Equal(2f, mark.transform.localScale.x, 3);
	}

	// Rules, branches and error paths.

	[Fact]
	public void BuyManagers_FillTheirListsAndCountUpTheWheelBonus()
	{
		// Built outside any window: after one frame there are 6 coin and 4 gem lines, and price_20
		// shows 10,000 before any count-up.
		SetWheelBonus(10);
		BuyWindowManager coins = Manager<BuyWindowManager, BuyWindowLine>(out Transform coinsGrid);
		BuyGemsWindowManager gems = Manager<BuyGemsWindowManager, BuyGemsWindowLine>(out Transform gemsGrid);
		Engine.Frame();
		Assert.Equal(new[] { 6, 4 }, new[] { coinsGrid.childCount, gemsGrid.childCount });
		Assert.Equal("=     10,000", Text(coinsGrid.Find("price_20"), "Total"));
		// OnWindowShow starts the count-up: price_19 is pack_2, 10% + 10% = 20%, and 55,000 x 1.2
		// = 66,000.
		coins.SendMessage("OnWindowShow");
		gems.SendMessage("OnWindowShow");
		Engine.Run(2f);
		Assert.Equal("+10%", coins.labelBonusPercent.text);
		Assert.Equal("+20%", Text(coinsGrid.Find("price_19"), "Percent"));
		Assert.Equal("=      66,000", Text(coinsGrid.Find("price_19"), "Total"));
		Assert.Equal("20% OFF", Text(gemsGrid.Find("price_19"), "Percent"));
		Assert.Equal("+  12 Crystals", Text(gemsGrid.Find("price_19"), "Total"));
	}

	[Fact]
	public void OpenIABSlots_MapsEverySkuAndReportsQuit()
	{
		var failed = new List<int>();
		Action<int, string> onFailed = (code, message) => failed.Add(code);
		OpenIABEventManager.purchaseFailedEvent += onFailed;
		// Every priced SKU reaches the billing call and fails with 1, 16 in all; the unknown
		// pack_9 fails with -1.
		foreach (string sku in World.priceManager.price.Keys.Concat(new[] { "pack_9" }))
		{
			OpenIABSlots.purchaseProduct(sku);
		}
		OpenIABEventManager.purchaseFailedEvent -= onFailed;
		Assert.Equal(Enumerable.Repeat(1, 16).Append(-1), failed);

		string text = null;
		EventTimerData data = null;
		// The quit handler receives the reminder text and timer data holding the next bonus time.
		OpenIABSlots.instance.m_QuitEvent = (s, e) => { text = (string)s; data = (EventTimerData)e; };
		OpenIABSlots.instance.SendMessage("OnApplicationQuit");
		Assert.Equal("Your 500 free coins are waiting for you!", text);
		Assert.Equal(World.player.get_next_bonus_time(), data.m_Time);
	}

	[Fact]
	public void QAPanel_FeedbackCyclesTheNamesAndPutsTheLabelBack()
	{
		Game.OpenSlots();
		QAPanel qa = Object.FindObjectOfType<QAPanel>();
		// feedback cycles through the three names and wraps; each label is active at 1, hidden by
		// 2.5, and ends at its starting position.
		TMPro.TextMeshPro label = UISlotController.instance.feedbackLabel;
		Vector3 start = label.transform.localPosition;
		var shown = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			qa.feedback();
			shown.Add(label.text);
			Engine.Run(1f);
			Assert.True(label.gameObject.activeSelf);
			Engine.Run(1.5f);
			Assert.False(label.gameObject.activeSelf);
		}
		Assert.Equal(new[] { "GREAT WIN", "AWESOME", "FANTASTIC", "GREAT WIN" }, shown);
		Assert.Equal(start, label.transform.localPosition);
	}

	[Fact]
	public void Downloaders_ApplyWhatArrivesAndWebTexturesReportFailure()
	{
		// A transition is set on, and the texture downloader with use_transition ends it; pixel
		// perfect sizes the widget to the 1x1 texture, and destroying the object drops it from the
		// cache after a frame.
		Transition.Set(true);
		UITexture texture = Component<UITexture, UITextureDownloader>("game_box_1", d =>
		{
			d.texture_name = "game_box_1";
			d.use_pixel_perfect = true;
			d.transparent = true;
			d.use_transition = true;
		});
		Assert.False(Transition.isActive());
		Assert.Equal("game_box_1", texture.mainTexture.name);
		Assert.Equal(new[] { 1, 1 }, new[] { texture.width, texture.height });
		Object.Destroy(texture.gameObject);
		Engine.Frame();
		Assert.Null(ResourcesDownloader.GetFromCache("game_box_1"));

		// The atlas downloader shares the material of the Resources atlas, and the cached
		// downloader uses that atlas with the sprite wild; destroying own removes MarksAtlas from
		// the cache.
		UIAtlas own = Component<UIAtlas, UIAtlasDownloader>("Atlas", d => d.atlas_name = "MarksAtlas");
		UIAtlas marks = Resources.Load<UIAtlas>("Atlases/MarksAtlas");
		Assert.Same(marks.spriteMaterial, own.spriteMaterial);
		UISprite cached = Component<UISprite, UICachedAtlasDownloader>("Cached", d =>
		{
			d.atlas_name = "MarksAtlas";
			d.sprite_name = "wild";
		});
		Assert.Same(marks, cached.atlas);
		Assert.Equal("wild", cached.spriteName);
		Object.Destroy(own.gameObject);
		Engine.Frame();
		Assert.Null(ResourcesDownloader.GetFromCache("MarksAtlas"));

		var got = new List<object>();
		using (new Game.PromoServer(Path.Combine(Game.Root(), "stubs", "PromoServer", "promo")))
		{
			// Three web downloads are made, the last with an empty URL: one yields a texture 1
			// wide, two report false, the first callback is false, and no downloader object is
			// left.
			WebTextureDownloader.Download("http://otherapps.promo.example/gem_rush.png", (s, e) => got.Add(s));
			WebTextureDownloader.Download("http://otherapps.promo.example/missing.png", (s, e) => got.Add(s));
			WebTextureDownloader.Download("", (s, e) => got.Add(s));
			Engine.Run(0.5f);
		}
		Assert.Equal(false, got[0]);
		Assert.Equal(1, Assert.IsType<Texture2D>(got.Single(o => o is Texture2D)).width);
		Assert.Equal(2, got.Count(o => false.Equals(o)));
		Assert.Null(GameObject.Find("Web Downloader"));
	}

	[Fact]
	public void CardsButtonLocker_LocksOnRevealAndUnlocksAfter()
	{
		// A button with a child label: the reveal start event disables the collider, sets the
		// Disabled state and greys the label, and the finish event restores all three.
		GameObject go = new GameObject("Red");
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		label.transform.parent = go.transform;
		go.AddComponent<UICardsButtonLocker>();
		RaiseStatic(typeof(Window_GameCard), "OnStartRevealEvent");
		Assert.False(go.GetComponent<BoxCollider>().enabled);
		Assert.Equal(UIButtonColor.State.Disabled, button.state);
		Assert.Equal(Color.gray, label.color);
		RaiseStatic(typeof(Window_GameCard), "OnFinishRevealEvent");
		Assert.True(go.GetComponent<BoxCollider>().enabled);
		Assert.Equal(UIButtonColor.State.Normal, button.state);
		Assert.Equal(Color.white, label.color);
		Object.DestroyImmediate(go);
	}

	[Fact]
	public void FortuneArrow_FollowsAPegOnItsLeftAndSpringsBackOnExit()
	{
		GameObject arrow = new GameObject("Arrow");
		// The handler type, its arrowSprite field and its private isTrigged flag are all found by
		// name.
		Type type = typeof(World).Assembly.GetType("FortuneArrowHandler");
		Component handler = arrow.AddComponent(type);
		type.GetField("arrowSprite").SetValue(handler, arrow.transform);
		FieldInfo trigged = type.GetField("isTrigged", BindingFlags.NonPublic | BindingFlags.Instance);
		Collider2D left = new GameObject("Peg").AddComponent<Collider2D>();
		left.transform.position = new Vector3(-3f, -3f, 0f);
		Collider2D right = new GameObject("Peg").AddComponent<Collider2D>();
		right.transform.position = new Vector3(3f, -1f, 0f);
		// Of the two pegs only the left one, at negative x, turns the arrow, to 315; on exit a
		// click plays, and after 0.5 the arrow is back at 0 and no longer triggered.
		arrow.SendMessage("OnTriggerStay2D", left);
		arrow.SendMessage("OnTriggerStay2D", right);
		Assert.Equal(315f, arrow.transform.localEulerAngles.z, 3);
		Assert.True((bool)trigged.GetValue(handler));
		arrow.SendMessage("OnTriggerExit2D", left);
		Assert.True(Playing("wheel_click"));
		Engine.Run(0.5f);
		Assert.Equal(0f, arrow.transform.localEulerAngles.z, 3);
		Assert.False((bool)trigged.GetValue(handler));
	}

	[Fact]
	public void GameData_BetStepsWrapBothWays()
	{
		// At level 1, next from 5 wraps to 0.25 and previous from 0.25 wraps to 5.
		Assert.Equal(new[] { 0.5f, 4f, 5f, 0.25f, 5f }, new[] { 0.25f, 2f, 4f, 5f, 0.75f }.Select(b => GameData.next_bet(b, 1)));
		Assert.Equal(new[] { 5f, 0.25f, 4f, 10f }, new[] { 0.25f, 0.5f, 5f, 0.5f }.Select((b, i) => GameData.previous_bet(b, i < 3 ? 1 : 2)));
	}

	[Fact]
	public void AdsRate_EachSingleRateWinsAndNothingLeftToShareKeepsRates()
	{
		// The constructor's order: Admob, Applovin, Chartboost, UnityAds, AdColony, Vungle, SuperSonic, OtherGames, DirectAds.
		int[] order = { 0, 2, 1, 6, 5, 4, 3, 7, 8 };
		// Each round gives 100 to constructor argument i alone; order[i] is the enum value that
		// must come back.
		for (int i = 0; i < order.Length; i++)
		{
			object[] rates = Enumerable.Range(0, 9).Select(j => (object)(j == i ? 100 : 0)).ToArray();
			Assert.Equal((AdsRate.Advertisers)order[i], ((AdsRate)Activator.CreateInstance(typeof(AdsRate), rates)).GetRandomAdvertiser());
		}
		// The third listed advertiser has rate 0, and the first two keep 30 and 70.
		var kept = new AdsRate(30, 70, 0, 0, 0, 0, 0, 0, 0);
		kept.CulculatePresenetByRemaining(new List<AdsRate.Advertisers> { AdsRate.Advertisers.Admob, AdsRate.Advertisers.Applovin, AdsRate.Advertisers.Vungle });
		Assert.Equal(new[] { 30f, 70f }, new[] { Rate(kept, "admobRate"), Rate(kept, "applovinRate") });
	}

	// Helpers.

	static T Open<T>(EGameWindow type, object parameters = null) where T : WindowBase
	{
		// One run after the show lets the window build before it is looked up.
		WindowManager.show_window(type, parameters);
		Engine.Run(1f);
		return Object.FindObjectOfType<T>();
	}

	static int Lines(UIGrid grid)
	{
		// Counts only live, active lines; destroyed lines compare equal to null.
		return grid.transform.Cast<Transform>().Count(t => t != null && t.gameObject.activeSelf);
	}

	static string Text(Transform line, string label)
	{
		return line.Find(label).GetComponent<UILabel>().text;
	}

	static bool Playing(string clip)
	{
		return GameObject.Find("SoundManager").GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
	}

	static void SetWheelBonus(int percent)
	{
		// set_wheel_purchase_bonus is private on Player.
		typeof(Player).GetMethod("set_wheel_purchase_bonus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(World.player, new object[] { percent });
	}

	static void Raise(string name, params object[] args)
	{
		RaiseStatic(typeof(OpenIABEventManager), name, args);
	}

	/// <summary>
	/// Invokes the private static delegate directly; with no handler the field is null and
	/// DynamicInvoke throws NullReferenceException.
	/// </summary>
	static void RaiseStatic(Type type, string name, params object[] args)
	{
		((Delegate)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).DynamicInvoke(args);
	}

	static object Conf(string field)
	{
		Type type = typeof(World).Assembly.GetType("GameConfData");
		// The Instance property is read first, then the public field on it.
		return type.GetField(field).GetValue(type.GetProperty("Instance").GetValue(null));
	}

	static float Rate(AdsRate ads, string field)
	{
		return (float)typeof(AdsRate).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ads);
	}

	/// <summary>A bundle of a new name holding that name's PNG, in the streaming assets folder.</summary>
	static string Bundle(int width, int height)
	{
		// A new GUID name on each call, so these cache entries and downloader objects never meet
		// those of an earlier bundle.
		string name = "t3_" + Guid.NewGuid().ToString("N");
		string folder = Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, name)).FullName;
		byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 6, 0, 0, 0 };
		File.WriteAllBytes(Path.Combine(folder, name + ".png"), png);
		return name;
	}

	/// <summary>A new object with the widget W and the component C set up before its Awake.</summary>
	static W Component<W, C>(string name, Action<C> setup) where W : Component where C : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		// A component added to an inactive object does not Awake until SetActive(true), so the
		// setup runs first.
		W widget = go.AddComponent<W>();
		setup(go.AddComponent<C>());
		go.SetActive(true);
		return widget;
	}

	/// <summary>A price list manager M with its grid, its blank line L (a widget per field) and the wheel bonus badge.</summary>
	static M Manager<M, L>(out Transform grid) where M : MonoBehaviour where L : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(M).Name);
		go.SetActive(false);
		M manager = go.AddComponent<M>();
		L line = new GameObject("Blank").AddComponent<L>();
		// Each UIWidget field gets a child named after the field without "label": labelTotal
		// becomes "Total", which Text(line, "Total") then finds.
		foreach (FieldInfo field in typeof(L).GetFields().Where(f => typeof(UIWidget).IsAssignableFrom(f.FieldType)))
		{
			Component widget = new GameObject(field.Name.Replace("label", "")).AddComponent(field.FieldType);
			widget.transform.parent = line.transform;
			field.SetValue(line, widget);
		}
		grid = new GameObject("Grid").AddComponent<UIGrid>().transform;
		// The parts and names arrays match index by index, and each name is a public field of M.
		object[] parts = { grid.GetComponent<UIGrid>(), line.transform, new GameObject("WheelBonus").transform, new GameObject("Percent").AddComponent<UILabel>() };
		string[] names = { "gridCosts", "blankLine", "wheelBonus", "labelBonusPercent" };
		for (int i = 0; i < parts.Length; i++)
		{
			typeof(M).GetField(names[i]).SetValue(manager, parts[i]);
		}
		// Activating the object runs Awake with everything wired.
		go.SetActive(true);
		return manager;
	}
}
