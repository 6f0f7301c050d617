/*
 * Builds the game's screens, windows and start-up objects in code. All prefab roots are made and
 * registered first, while Engine.BuildingPrefabs is on, and only then are the scene objects made.
 * Each factory makes a root GameObject, adds the game's component, and fills that component's
 * fields with children made through Child and Button, which create a named child and add one
 * component to it. Window<T> gives every window a Shadow child and a Window child, and most
 * factories put their content under the Window child. Objects that must start hidden are
 * deactivated, made transparent or have their collider turned off right after their own children
 * are made.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Stands in for the engine's scene files: makes the first scene and registers the "Bundles/prefabs"
/// prefabs the game loads by name (its screens and windows), each with just the components, children
/// and references the game's code reads.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Registers the prefabs, then makes the scene: the UI root with ScreenManager, its anchor and the
	/// UI camera, the managers, and last the start class, which opens the lobby in the first frame.
	/// </summary>
	public static void Build()
	{
		// The flag is on only while the prefab factories run and their roots are registered, and
		// it is cleared before any scene object is made. A new prefab factory belongs in this
		// span, and a new scene object belongs after it.
		Engine.BuildingPrefabs = true;
		// There is one root per screen or window. match3 gets a bare ScreenMatch3 with no
		// children, and wnd_promo gets a plain WindowBase with only the shared Shadow and Window
		// children.
		GameObject[] prefabs =
		{
			Lobby(), Slots(), new GameObject("match3").AddComponent<ScreenMatch3>().gameObject,
			BuyCoins(), BuyGems(), Banner(), FreeSpinAnimation(), GameBox(), GameCard(), LevelUp(), Settings(), BigWin(), MegaWin(),
			Window<Window_BonusGame>(EGameWindow.wnd_bonus_game).gameObject,
			Window<Window_ExtraPresent>(EGameWindow.wnd_extra_marks_present).gameObject,
			Window<Window_Help>(EGameWindow.wnd_help).gameObject,
			Window<Window_OutOfCoins>(EGameWindow.wnd_out_of_coins).gameObject,
			Window<Window_RateUs>(EGameWindow.wnd_rate_us).gameObject,
			Window<WindowBase>(EGameWindow.wnd_promo).gameObject
		};
		foreach (GameObject prefab in prefabs)
		{
			// Each root goes to the engine under its GameObject name. For the screens this is
			// lobby, slots or match3, and for a window it is the EGameWindow value's text set by
			// Window<T>.
			Engine.RegisterPrefab(prefab);
		}
		Engine.BuildingPrefabs = false;

		// ScreenManager sits on the UI root itself. Its root field takes the UIRoot on the same
		// object, and its anchor field takes the Anchor child's transform.
		GameObject root = new GameObject("UI Root");
		// Camera and UICamera share one child object of the root.
		Child<Camera>(root, "Camera").gameObject.AddComponent<UICamera>();
		ScreenManager screens = root.AddComponent<ScreenManager>();
		screens.root = root.AddComponent<UIRoot>();
		screens.anchor = Child(root, "Anchor").transform;

		// A null parent leaves each manager at the top level of the scene, outside the UI root.
		Child<ResourcesManager>(null, "ResourcesManager");
		Child<TimerManager>(null, "TimerManager");
		SlotTweenManager tweens = Child<SlotTweenManager>(null, "SlotTweenManager");
		// There is one curve per ETweenType value. window_show goes from 0.01 at time 0 to 1 at
		// 0.3, window_hide goes from 1 to 0.01 over the same span, and elemet_win goes from 1 up
		// to 1.2 at 0.3 and back to 1 at 0.6.
		tweens.tweeners = new SlotTweenerType[]
		{
			Tween(ETweenType.window_show, new Keyframe(0f, 0.01f), new Keyframe(0.3f, 1f)),
			Tween(ETweenType.window_hide, new Keyframe(0f, 1f), new Keyframe(0.3f, 0.01f)),
			Tween(ETweenType.elemet_win, new Keyframe(0f, 1f), new Keyframe(0.3f, 1.2f), new Keyframe(0.6f, 1f))
		};
		Child<OpenIABSlots>(null, "OpenIABSlots");
		Child<NotificationUtils>(null, "NotificationUtils");
		Child<GameStart>(null, "GameStart");
	}

	/// <summary>
	/// The lobby screen holds the HUD, the wheel button, the scratch card and timed bonus buttons,
	/// the wheel, the background with its promo panel, and the promo controller.
	/// </summary>
	static GameObject Lobby()
	{
		GameObject lobby = new GameObject("lobby");
		lobby.AddComponent<ScreenLobby>();

		LobbyHudHandler hud = Child<LobbyHudHandler>(lobby, "Hud");
		GameObject h = hud.gameObject;
		hud.labelLevel = Child<UILabel>(h, "Level");
		hud.labelMoneyCount = Child<UILabel>(h, "Coins");
		// Gems uses TextMeshPro, while level and coins use UILabel. The two TextMeshProFont values
		// are bare named objects with no scene presence.
		hud.labelGemsCount = Child<TextMeshPro>(h, "Gems");
		hud.wsbOff = new TextMeshProFont { name = "wsb_off" };
		hud.wsbOn = new TextMeshProFont { name = "wsb_on" };
		hud.expProgress = Child<UISlider>(h, "Experience");
		// The sparkle particles hang under the experience slider, not under the HUD.
		hud.sliderSpatkes = Child<ParticleSystem>(hud.expProgress.gameObject, "Sparkles");
		hud.scatterState = Child<TextMeshPro>(h, "Scatter");
		hud.wildState = Child<TextMeshPro>(h, "Wild");
		hud.bonusState = Child<TextMeshPro>(h, "Bonus");

		Button(lobby, "WheelButton");
		// The scratch cards stay off until the timed bonus unlocks them.
		UIButton scratchCards = Button(lobby, "ScratchCardsButton");
		scratchCards.SetState(UIButtonColor.State.Disabled, true);
		// Both the disabled button state and the collider are switched off. With the collider off,
		// Program's send command refuses OnClick and OnPress on this button.
		scratchCards.GetComponent<BoxCollider>().enabled = false;

		// The timed bonus: its button, timer, coin particles, prize panel and the four counter images.
		BonusByTimerButton bonus = Child<BonusByTimerButton>(lobby, "BonusButton");
		GameObject b = bonus.gameObject;
		b.AddComponent<UIButton>();
		b.AddComponent<BoxCollider>();
		bonus.clockSprite = Child<UISprite>(b, "Clock");
		bonus.timerView = Child<TimerView>(b, "Timer");
		// TimerView's label sits on the Timer object itself, not on a child.
		bonus.timerView.labelTimer = bonus.timerView.gameObject.AddComponent<UILabel>();
		bonus.coinsParticles = Child(b, "CoinsParticles");
		// The coin particles start inactive, and the prize panel below starts at alpha 0.
		bonus.coinsParticles.SetActive(false);
		bonus.BonusPanel = Child<UIPanel>(b, "BonusPanel");
		bonus.BonusPanel.alpha = 0f;
		Child<UILabel>(bonus.BonusPanel.gameObject, "Label");
		bonus.startPos = Child(b, "StartPos").transform;
		bonus.endPos = Child(b, "EndPos").transform;
		bonus.openWheelPos = Child(b, "OpenWheelPos").transform;
		bonus.CounterImages = new UISprite[4];
		// The four counters are named Counter1 to Counter4, and all start with the bonus_counter
		// sprite.
		for (int i = 0; i < bonus.CounterImages.Length; i++)
		{
			bonus.CounterImages[i] = Child<UISprite>(b, "Counter" + (i + 1));
			bonus.CounterImages[i].spriteName = "bonus_counter";
		}
		// This reuses the scratch cards button made above, so that button has to be built before
		// the bonus.
		bonus.scratchCardsButton = scratchCards;

		// The wheel of fortune; its spin button stays off until the wheel opens.
		GameObject w = Child(lobby, "Wheel");
		w.AddComponent<UISprite>();
		Wheel wheel = w.AddComponent<Wheel>();
		// The 20 amount labels, Amount1 to Amount20, are made under SpinningWheel, not under
		// Wheel.
		wheel.spiningWheel = Child(w, "SpinningWheel");
		wheel.winLabel = Child<UILabel>(w, "WinLabel");
		wheel.winDescription = Child<TextMeshPro>(w, "WinDescription");
		wheel.spinButton = Button(w, "SpinButton");
		wheel.spinButton.SetState(UIButtonColor.State.Disabled, true);
		// As with the scratch cards, the disabled state and the off collider are both needed,
		// since Program's send checks the collider.
		wheel.spinButton.GetComponent<BoxCollider>().enabled = false;
		wheel.winAmountsLabels = new UILabel[20];
		for (int i = 0; i < wheel.winAmountsLabels.Length; i++)
		{
			wheel.winAmountsLabels[i] = Child<UILabel>(wheel.spiningWheel, "Amount" + (i + 1));
		}
		wheel.Particles = Child<ParticleSystem>(w, "Particles");
		// The wheel particles start inactive.
		wheel.Particles.gameObject.SetActive(false);
		wheel.lights = Child<UISprite>(w, "Lights");

		// The background; its first child is the hidden promo panel whose grid holds one template item.
		LobbyBackground background = Child<LobbyBackground>(lobby, "Background");
		background.bgSprite = background.gameObject.AddComponent<UISprite>();
		background.bgSprite.spriteName = "lobby_bg";
		GameObject panel = Child(background.gameObject, "PromoPanel");
		panel.SetActive(false);
		GameObject scroll = Child(panel, "ScrollView");
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<OtherGamesScroller>();
		// The grid holds one PromoItem. Its texture, name label and download sprite are children
		// of that item.
		PromoItem item = Child<PromoItem>(Child<UIGrid>(scroll, "Grid").gameObject, "PromoItem");
		item.texture = Child<UITexture>(item.gameObject, "Texture");
		item.labelName = Child<UILabel>(item.gameObject, "Name");
		item.downloadSprite = Child<UISprite>(item.gameObject, "Download").gameObject;
		// The other-games button is a child of the lobby root, even though the background holds
		// the reference to it.
		background.otherGamesButton = Button(lobby, "OtherGamesButton");

		PromoController promo = Child<PromoController>(lobby, "Promo");
		// button_promo stores the GameObject, not the UIButton, and LabelPromoNew is made under
		// it.
		promo.button_promo = Button(promo.gameObject, "PromoButton").gameObject;
		Child<UILabel>(promo.button_promo, "LabelPromoNew");
		promo.PromoTitle = Child<TextMeshPro>(promo.gameObject, "PromoTitle");
		return lobby;
	}

	/// <summary>
	/// The slots screen holds the reel panel and controller, the spin button with its hold manager,
	/// the bet and lines controls, the doubler, the boost panel, free spins, extra mark counters
	/// and the QA panel.
	/// </summary>
	static GameObject Slots()
	{
		GameObject slots = new GameObject("slots");
		slots.AddComponent<ScreenSlots>();

		// The reels' panel: its clip region gives the reels' size; the texture's first fill starts the slot.
		GameObject s = Child(slots, "Slot");
		// The clip region sits at offset 0 and measures 1006 by 510.
		s.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 1006f, 510f);
		UISlotController slot = s.AddComponent<UISlotController>();
		Child<UITexture>(s, "Frame");
		// The controller starts with no reels, as an empty barabans array.
		slot.barabans = new UIBaraban[0];
		// The feedback label and its Shadow child sit on the screen root, not on Slot, and the
		// label starts inactive.
		slot.feedbackLabel = Child<TextMeshPro>(slots, "Feedback");
		Child<TextMeshPro>(slot.feedbackLabel.gameObject, "Shadow");
		slot.feedbackLabel.gameObject.SetActive(false);
		slot.m_lines_manager = Child<UILinesManager>(slots, "WinLines");
		// winLinesTex gets a blank 64 by 64 texture named win_lines.
		slot.m_lines_manager.winLinesTex = new Texture2D(64, 64) { name = "win_lines" };

		UISpinButton spin = Child<UISpinButton>(slots, "SpinButton");
		GameObject sb = spin.gameObject;
		// UIButton and BoxCollider share the object with UISpinButton. Because of this, Program's
		// send to SpinButton checks this collider for OnClick and OnPress.
		spin.button = sb.AddComponent<UIButton>();
		sb.AddComponent<BoxCollider>();
		spin.labelSpin = Child<TextMeshPro>(sb, "LabelSpin");
		spin.labelHold = Child<TextMeshPro>(sb, "LabelHold");
		// The auto mode's mask and label start hidden, under a plain child that the button's lock leaves alone.
		GameObject auto = Child(sb, "Auto");
		UISprite mask = Child<UISprite>(auto, "Mask");
		mask.alpha = 0f;
		spin.mask = mask.gameObject;
		SpinButtonManager hold = sb.AddComponent<SpinButtonManager>();
		hold.labelAuto = Child<UILabel>(auto, "LabelAuto");
		hold.labelAuto.alpha = 0f;
		// The hold manager's labelSpin is the UILabel named LabelFreeSpins, separate from
		// UISpinButton's TextMeshPro LabelSpin.
		hold.labelSpin = Child<UILabel>(sb, "LabelFreeSpins");
		hold.pressedTime = 1f;

		BetCountManager bet = Child<BetCountManager>(slots, "Bet");
		bet.labelBet = Child<UILabel>(bet.gameObject, "LabelBet");
		bet.labelBetTotal = Child<UILabel>(bet.gameObject, "LabelBetTotal");
		// Bet and lines each get their locked button, with a Label child, under their own manager
		// object.
		Locker(bet.gameObject, "BetButton");
		LinesCountManager lines = Child<LinesCountManager>(slots, "Lines");
		lines.labelLinesCount = Child<UILabel>(lines.gameObject, "LabelLines");
		Locker(lines.gameObject, "LinesButton");

		WinDoubleManager doubler = Child<WinDoubleManager>(slots, "DoubleButton");
		// DoubleButton has a collider but no UIButton. Its win and multiplier labels sit on the
		// screen root.
		doubler.gameObject.AddComponent<BoxCollider>();
		Child<UILabel>(doubler.gameObject, "Label");
		doubler.label_win_coins = Child<UILabel>(slots, "WinCoins");
		doubler.multipleLabel = Child<UILabel>(slots, "BoostMultiple");

		// The boost button slides up a hidden panel of boost buttons.
		SlotBoostButton boost = Child<SlotBoostButton>(slots, "BoostButton");
		boost.gameObject.AddComponent<UIButton>();
		// The boost button keeps its own collider in m_collider.
		boost.m_collider = boost.gameObject.AddComponent<BoxCollider>();
		boost.contentLabel = Child<UILabel>(boost.gameObject, "Content").gameObject;
		GameObject boostPanel = Child(boost.gameObject, "BoostPanel");
		boost.hideButton = Button(boostPanel, "HideButton").gameObject;
		// HideButton, Boost2 and Boost3 are all made under BoostPanel before the panel is
		// deactivated.
		boost.boostButtons = new GameObject[] { Button(boostPanel, "Boost2").gameObject, Button(boostPanel, "Boost3").gameObject };
		boostPanel.SetActive(false);

		UIFreeSpinManager free = Child<UIFreeSpinManager>(slots, "FreeSpins");
		free.panelFreeSpin = Child(free.gameObject, "Panel").transform;
		free.labelFreeSpins = Child<UILabel>(free.panelFreeSpin.gameObject, "Label");

		// The extra animation takes the slot controller made at the top of this method.
		Child<UIExtraAnimation>(slots, "ExtraAnimation").slotController = slot;
		ExtraMarkCountWndController extra = Child<ExtraMarkCountWndController>(slots, "ExtraCounts");
		extra.labelScatterCount = Child<UILabel>(extra.gameObject, "Scatter");
		extra.labelWildCount = Child<UILabel>(extra.gameObject, "Wild");
		extra.labelBonusCount = Child<UILabel>(extra.gameObject, "Bonus");
		Child<QAPanel>(slots, "QAPanel");
		return slots;
	}

	/// <summary>
	/// The wnd_add_found window has three tab panels, coin and gem grids, one template line of each
	/// kind, the wheel bonus badge, a video button, and an Upgrades panel that also carries
	/// Window_ExtraShop.
	/// </summary>
	static GameObject BuyCoins()
	{
		Window_BuyCoins w = Window<Window_BuyCoins>(EGameWindow.wnd_add_found);
		GameObject c = w.window.gameObject;
		UIPanel coins = Child<UIPanel>(c, "Coins");
		UIPanel crystals = Child<UIPanel>(c, "Crystals");
		UIPanel upgrades = Child<UIPanel>(c, "Upgrades");
		// The tab order is coins, crystals, upgrades.
		w.Tabs = new UIPanel[] { coins, crystals, upgrades };
		w.gridCosts = Child<UIGrid>(coins.gameObject, "Grid");
		w.gridCostsGems = Child<UIGrid>(crystals.gameObject, "Grid");
		// Both template lines hang off the window root, not the content, and the window keeps only
		// their transforms.
		w.blankLine = CoinsLine(w.gameObject).transform;
		w.blankLineGems = GemsLine(w.gameObject).transform;
		w.labelBonusType = Child<UILabel>(c, "BonusType");
		// WheelBonus returns the badge transform and sets the percent label field through out.
		w.wheelBonus = WheelBonus(c, out w.labelBonusPercent);
		w.watchForVideoBtn = Button(c, "WatchForVideo");
		Child<UISprite>(w.watchForVideoBtn.gameObject, "Icon");
		// The video label's TweenScale starts disabled.
		Child<UILabel>(w.watchForVideoBtn.gameObject, "Label").gameObject.AddComponent<TweenScale>().enabled = false;

		GameObject u = upgrades.gameObject;
		w.tripleLevelBtn = Button(u, "TripleLevel");
		w.doubleEarningsBtn = Button(u, "DoubleEarnings");
		w.doubleBonusesBtn = Button(u, "DoubleBonuses");
		// Window_ExtraShop is a second component on the Upgrades panel inside this prefab, not a
		// registered prefab of its own.
		Window_ExtraShop shop = u.AddComponent<Window_ExtraShop>();
		shop.labelScatterCount = Child<UILabel>(u, "ScatterCount");
		shop.labelWildCount = Child<UILabel>(u, "WildCount");
		shop.labelBonusCount = Child<UILabel>(u, "BonusCount");
		return w.gameObject;
	}

	/// <summary>
	/// The wnd_add_gems window is the coins window cut down to a single grid. It reuses GemsLine
	/// and WheelBonus.
	/// </summary>
	static GameObject BuyGems()
	{
		Window_BuyGems w = Window<Window_BuyGems>(EGameWindow.wnd_add_gems);
		GameObject c = w.window.gameObject;
		w.gridCosts = Child<UIGrid>(c, "Grid");
		w.blankLine = GemsLine(w.gameObject).transform;
		w.labelBonusType = Child<UILabel>(c, "BonusType");
		w.wheelBonus = WheelBonus(c, out w.labelBonusPercent);
		return w.gameObject;
	}

	/// <summary>
	/// Both line builders share the Percent, Total and Cost labels and the Bg sprite. The coins
	/// line adds a Coins label, and the gems line adds Name, a Crystal sprite and a Buy button.
	/// </summary>
	static GameObject CoinsLine(GameObject parent)
	{
		BuyWindowLine line = Child<BuyWindowLine>(parent, "BlankLine");
		GameObject go = line.gameObject;
		line.labelCoins = Child<UILabel>(go, "Coins");
		line.labelPercent = Child<UILabel>(go, "Percent");
		line.labelTotal = Child<UILabel>(go, "Total");
		line.labelCost = Child<UILabel>(go, "Cost");
		line.spriteBg = Child<UISprite>(go, "Bg");
		return go;
	}

	static GameObject GemsLine(GameObject parent)
	{
		BuyGemsWindowLine line = Child<BuyGemsWindowLine>(parent, "BlankLineGems");
		GameObject go = line.gameObject;
		line.labelPercent = Child<UILabel>(go, "Percent");
		line.labelTotal = Child<UILabel>(go, "Total");
		line.labelCost = Child<UILabel>(go, "Cost");
		line.labelName = Child<UILabel>(go, "Name");
		// The gems line's spriteCoin field takes the child named Crystal.
		line.spriteCoin = Child<UISprite>(go, "Crystal");
		line.spriteBg = Child<UISprite>(go, "Bg");
		line.buttonBuy = Button(go, "Buy");
		return go;
	}

	/// <summary>The hidden wheel purchase bonus badge with its percent label.</summary>
	static Transform WheelBonus(GameObject parent, out UILabel percent)
	{
		GameObject badge = Child(parent, "WheelBonus");
		percent = Child<UILabel>(badge, "Percent");
		// The badge is deactivated after its label is made, so the label is inactive in the
		// hierarchy along with it.
		badge.SetActive(false);
		return badge.transform;
	}

	static GameObject Banner()
	{
		Window_Banner w = Window<Window_Banner>(EGameWindow.wnd_banner);
		// The banner texture and the Close button go under the content.
		w.bannerTexture = Child<UITexture>(w.window.gameObject, "Banner");
		w.buttonClose = Button(w.window.gameObject, "Close");
		return w.gameObject;
	}

	static GameObject FreeSpinAnimation()
	{
		Window_FreeSpinAnimation w = Window<Window_FreeSpinAnimation>(EGameWindow.wnd_free_spin_animation);
		// A prefab of its own (outside the window), cloned onto each flying mark.
		w.star_parcticales = new GameObject("StarParticles");
		w.star_parcticales.AddComponent<ParticleSystem>();
		// The target the marks fly to is a child of the content.
		w.target = Child(w.window.gameObject, "Target").transform;
		return w.gameObject;
	}

	static GameObject GameBox()
	{
		Window_GameBox w = Window<Window_GameBox>(EGameWindow.wnd_bonus_game_box);
		// There are six boxes, Box1 to Box6. Each gets a collider, a reference back to this
		// window, closed and opened textures with an Animation each, and a Won child holding a
		// label, a sprite and mark text.
		w.boxes = new BoxItemController[6];
		for (int i = 0; i < w.boxes.Length; i++)
		{
			BoxItemController box = Child<BoxItemController>(w.window.gameObject, "Box" + (i + 1));
			box.box_collider = box.gameObject.AddComponent<BoxCollider>();
			box.parent_controller = w;
			box.texture_close_box = Child<UITexture>(box.gameObject, "Closed");
			box.texture_close_box.gameObject.AddComponent<Animation>();
			box.texture_open_box = Child<UITexture>(box.gameObject, "Opened");
			box.texture_open_box.gameObject.AddComponent<Animation>();
			box.wonObject = Child(box.gameObject, "Won").transform;
			Child<UILabel>(box.wonObject.gameObject, "Label");
			Child<UISprite>(box.wonObject.gameObject, "Sprite");
			Child<TextMeshPro>(box.wonObject.gameObject, "Mark");
			w.boxes[i] = box;
		}
		return w.gameObject;
	}

	static GameObject GameCard()
	{
		Window_GameCard w = Window<Window_GameCard>(EGameWindow.wnd_bonus_game_card);
		GameObject c = w.window.gameObject;
		// The click sound is loaded from Resources at Bundles/Music/click.
		w.clickSound = Resources.Load<AudioClip>("Bundles/Music/click");
		// Red suits are 0 and 2, black ones 1 and 3.
		w.cardsSprites = new Sprite[] { new Sprite { name = "diamond" }, new Sprite { name = "leaf" }, new Sprite { name = "heart" }, new Sprite { name = "clover" } };
		// There are five cards, Card1 to Card5, each with an Animator, a Back sprite and a Face
		// UI2DSprite.
		w.cards = new GameObject[5];
		for (int i = 0; i < w.cards.Length; i++)
		{
			w.cards[i] = Child(c, "Card" + (i + 1));
			w.cards[i].AddComponent<Animator>();
			Child<UISprite>(w.cards[i], "Back");
			Child<UI2DSprite>(w.cards[i], "Face");
		}
		w.starsParticles = Child(c, "Stars");
		w.starsParticles.SetActive(false);
		w.coinsParticles = Child(c, "Coins");
		w.coinsParticles.SetActive(false);
		w.winAmountLabel = Child<UILabel>(c, "WinAmount");
		w.x2AmountLabel = Child<UILabel>(c, "X2Amount");
		w.x4AmountLabel = Child<UILabel>(c, "X4Amount");
		w.betTimesLabel = Child<UILabel>(c, "BetTimes");
		// There are seven choice buttons, each with a UICardsButtonLocker, and none of them is
		// kept in a window field.
		foreach (string name in new string[] { "Red", "Black", "Diamond", "Leaf", "Heart", "Clover", "Take" })
		{
			Button(c, name).gameObject.AddComponent<UICardsButtonLocker>();
		}
		return w.gameObject;
	}

	static GameObject LevelUp()
	{
		Window_LevelUp w = Window<Window_LevelUp>(EGameWindow.wnd_level_up);
		GameObject c = w.window.gameObject;
		// labelsLevel is an array holding a single label.
		w.labelsLevel = new UILabel[] { Child<UILabel>(c, "Level") };
		w.labelMaxLines = Child<UILabel>(c, "MaxLines");
		// The max lines and max bet labels start with texts holding the &max_lines and &max_bet
		// tokens.
		w.labelMaxLines.text = "MAX LINES: &max_lines";
		w.labelMaxBet = Child<UILabel>(c, "MaxBet");
		w.labelMaxBet.text = "MAX BET: &max_bet";
		w.labelBonus = Child<UILabel>(c, "Bonus");
		return w.gameObject;
	}

	static GameObject Settings()
	{
		Window_Settings w = Window<Window_Settings>(EGameWindow.wnd_settings);
		// The two checkboxes and the speed slider go under the content.
		w.checkboxMusic = Child<UICheckbox>(w.window.gameObject, "Music");
		w.checkboxSound = Child<UICheckbox>(w.window.gameObject, "Sound");
		w.spinSpeedSlider = Child<UISlider>(w.window.gameObject, "Speed");
		return w.gameObject;
	}

	static GameObject BigWin()
	{
		Window_WinBigWin w = Window<Window_WinBigWin>(EGameWindow.wnd_big_win);
		w.bigWinText = WinTexts(w.window.gameObject);
		// BigWin and MegaWin are built alike: two hidden texts plus an Animation on the content
		// object.
		w.myAnim = w.window.gameObject.AddComponent<Animation>();
		return w.gameObject;
	}

	static GameObject MegaWin()
	{
		Window_WinMegaWin w = Window<Window_WinMegaWin>(EGameWindow.wnd_mega_win);
		w.megaWinText = WinTexts(w.window.gameObject);
		w.myAnim = w.window.gameObject.AddComponent<Animation>();
		return w.gameObject;
	}

	/// <summary>The hidden texts a win window shows after its pause.</summary>
	static GameObject[] WinTexts(GameObject parent)
	{
		// Text comes first and Amount second, and both are deactivated once made.
		GameObject[] texts = { Child<UILabel>(parent, "Text").gameObject, Child<UILabel>(parent, "Amount").gameObject };
		foreach (GameObject text in texts)
		{
			text.SetActive(false);
		}
		return texts;
	}

	/// <summary>A window prefab named after its type: the window, its background shadow and its scaled content.</summary>
	static T Window<T>(EGameWindow type) where T : WindowBase
	{
		// The root takes the enum value's name, so EGameWindow.wnd_help gives an object named
		// wnd_help, the name it is registered under.
		GameObject go = new GameObject(type.ToString());
		T window = go.AddComponent<T>();
		// Shadow is made first and Window second. Content that belongs inside the window goes
		// under window.
		window.backgound_shadow = Child<UISprite>(go, "Shadow");
		window.window = Child(go, "Window").transform;
		return window;
	}

	/// <summary>A button that the spin locks (and free spins and auto spin keep locked).</summary>
	static void Locker(GameObject parent, string name)
	{
		UIButton button = Button(parent, name);
		Child<UILabel>(button.gameObject, "Label");
		// The locker points back at the button made above and locks it on both free spins and auto
		// spins.
		UISpinButtonLocker locker = button.gameObject.AddComponent<UISpinButtonLocker>();
		locker.button = button;
		locker.lock_on_free_spins = true;
		locker.lock_on_auto_spins = true;
	}

	static SlotTweenerType Tween(ETweenType type, params Keyframe[] keys)
	{
		// Each Keyframe is a time and value pair, and the curve keeps them in the order passed.
		return new SlotTweenerType { type = type, curve = new AnimationCurve(keys) };
	}

	static UIButton Button(GameObject parent, string name)
	{
		UIButton button = Child<UIButton>(parent, name);
		// Every button made here gets a BoxCollider, which Program's send checks before delivering
		// a click.
		button.gameObject.AddComponent<BoxCollider>();
		return button;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		// This is shorthand for a new named child with one component of type T added.
		return Child(parent, name).AddComponent<T>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the new object at the top level of the scene.
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}
}
