/*
 * Connects the game to the OpenIAB billing plugin. Start maps every SKU from the config's price
 * list and initializes OpenIAB with the Google store key. OnEnable and OnDisable add and remove
 * handlers on the plugin's static events. A successful purchase turns off ads, credits the SKU to
 * the player and then consumes it. The delegate fields are callbacks set from outside, and Awake
 * stores this component in the static instance so static code can reach them.
 */
using OnePF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Obfuscation(Exclude = true)]
public class OpenIABSlots : MonoBehaviour
{
	public static bool debug = false;

	internal static Dictionary<string, string> formatted_prices = new Dictionary<string, string>();
	internal static IEnumerator InitPrices(EventHandler m_OnUpdatePrices)
	{
		yield return 0;
	}

	/// <summary>
	/// Public key
	/// </summary>
	private string pk = string.Empty;

	/// <summary>
	/// Setter
	/// </summary>
	public Action<string> m_PurchaseProduct;
	public Action m_MarketplaceReviewTaskShow;
	public EventHandler m_QuitEvent;
	public EventHandler m_RequestBonusTimer;
	public EventHandler m_OpenUrl;
	public EventHandler m_OnReportProductFulfillment;
	public DictionaryDelegate m_ListFormattedPrices;
	public EventHandler m_OnShowedGame;

	/// <summary>
	/// считается ли пользователь бетотеслтером
	/// </summary>
	public bool IsBetaVersion = false;

	/// <summary>
	/// &amp;bonus_coins is replaced only when the text is non-empty and a player exists: with 500
	/// bonus coins, "...&amp;bonus_coins..." becomes "...500...". The text goes out as the sender
	/// and the next bonus time inside EventTimerData.
	/// </summary>
	void OnApplicationQuit()
	{
		String notificationText = Localization.Get("lbl_notif");
		if (!String.IsNullOrEmpty(notificationText) && World.player != null)
		{
			notificationText = notificationText.Replace("&bonus_coins", World.player.get_bonus_coins().ToString());
		}

		DateTime time = World.player.get_next_bonus_time();

		EventTimerData data = new EventTimerData();
		data.m_Time = time;

		if (m_QuitEvent != null)
		{
			m_QuitEvent(notificationText, data);
		}
	}

	private static string prefix = string.Empty;

	private static void addPurchase(string sku)
	{
		// Every successful purchase sets the disable-ads flag before the SKU is credited.
		World.SetBool("disable ads", true);
        World.player.buy(sku);
	}

	void OnBuyEvent()
	{
		// Goes through the static instance, so the component that woke last receives it; nothing
		// happens if no callback is set.
		if (instance != null && instance.m_OnReportProductFulfillment != null)
		{
			instance.m_OnReportProductFulfillment(null, null);
		}
	}

	public static OpenIABSlots instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Every handler added here is removed in OnDisable, so a disabled or destroyed component is
	/// not left subscribed to the static events.
	/// </summary>
	void OnEnable()
	{
		// Listen to all events for illustration purposes
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		// purchaseFailedEvent is overloaded; the compiler picks the overload whose parameters
		// match the event's delegate.
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	private void Start()
	{
		string store = string.Empty;

		#region UNITY_ANDROID
		// #region only groups code and compiles nothing conditionally, so this Google store and
		// key are used on every platform.
		pk = GameConfData.Instance.m_Public_key;
		store = OpenIAB_Android.STORE_GOOGLE;

		#endregion

		// Map the products' SKUs for the store
		foreach (var key in GameConfData.Instance.m_priceManager.price)
		{
			// prefix is empty, so each price-list key maps to the identical store SKU.
			OpenIAB.mapSku(key.Key, store, prefix + key.Key);
		}
		
		// Inventory is not checked at init, and purchases are verified against the public key from
		// the config.
		var options = new Options
			{
				checkInventoryTimeoutMs = 20000,
				discoveryTimeoutMs = 10000,
                checkInventory = false,
                verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
                storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, pk } },
                storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
			};

		OpenIAB.init(options);
	}

	/// <summary>
	/// Покупка товара
	/// </summary>
	/// <param name="sku">
	/// A <see cref="System.String"/>
	/// </param>
	[Obfuscation(Exclude = true)]
	public static void purchaseProduct(string sku)
	{
		if (Utils.debug)
			UnityEngine.Debug.Log("-----------------------" + sku);
		// The empty string is sent as the developer payload.
		OpenIAB.purchaseProduct(sku, String.Empty);
	}

	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		if (Utils.debug)
			UnityEngine.Debug.Log("purchaseFailedEvent: " + errorMessage);
	}

	[Obfuscation(Exclude = true)]
	private void billingSupportedEvent()
	{
		if (Utils.debug)
			UnityEngine.Debug.Log("billingSupportedEvent");
	}

	[Obfuscation(Exclude = true)]
	private void billingNotSupportedEvent(string error)
	{
		if (Utils.debug)
			UnityEngine.Debug.Log("billingNotSupportedEvent: " + error);
	}

	private Inventory _inventory;
	[Obfuscation(Exclude = true)]
	private void queryInventorySucceededEvent(Inventory inventory)
	{
		UnityEngine.Debug.Log("queryInventorySucceededEvent: " + inventory);
		// A null inventory leaves the previously stored one in place.
		if (inventory != null)
		{
			UnityEngine.Debug.Log(inventory.ToString());
			_inventory = inventory;
		}
	}

	[Obfuscation(Exclude = true)]
	private void queryInventoryFailedEvent(string error)
	{
		if (Utils.debug)
			UnityEngine.Debug.Log("queryInventoryFailedEvent: " + error);
	}

	[Obfuscation(Exclude = true)]
	private void purchaseSucceededEvent(Purchase purchase)
	{
		// The purchase is credited before it is consumed; consuming it lets the same SKU be bought
		// again.
		if (purchase == null)
			return;

		addPurchase(purchase.Sku);
		 
		OpenIAB.consumeProduct(purchase);
	}

	[Obfuscation(Exclude = true)]
	private void purchaseFailedEvent(string error)
	{
		if (Utils.debug)
			UnityEngine.Debug.Log("purchaseFailedEvent: " + error);
	}

	[Obfuscation(Exclude = true)]
	private void consumePurchaseSucceededEvent(Purchase purchase)
	{
	}

	[Obfuscation(Exclude = true)]
	private void consumePurchaseFailedEvent(string error)
	{
		if (Utils.debug)
			UnityEngine.Debug.Log("consumePurchaseFailedEvent: " + error);
	}

	private const string STORE_CUSTOM = "store";
	void OnDestroy()
	{
		// Releases the plugin's billing service binding when this component is destroyed.
		OpenIAB.unbindService();
	}

	private const string SKU = "bonus";
}
