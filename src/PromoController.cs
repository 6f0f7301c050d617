/*
 * Decides at startup whether the promo button can be shown from images already cached on disk or
 * whether a fresh fetch is needed. Start fixes the cache folder under the persistent data path,
 * hides the button and calls Init. Init either shows the button directly or creates a PromoCacher
 * on a GameObject that survives scene loads. When that cacher raises OnPromoReady, the
 * subscription made in OnEnable shows the button. PlayerPrefs keys hold the expected file count, a
 * refresh deadline and the flag for the "new" label.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using OnePF;
using UnityEngine;
using TMPro;

#region Promo Controller

[Obfuscation(Exclude = true)]
public class PromoController : MonoBehaviour
{
	public static string FullPath;
	private static string base_url = "http://otherapps.promo.example/ads2.json";
	public static readonly string Extension = ".data";
	public static readonly string TIMER_KEY = "PromoTimer";
	public static readonly string REQUEST_SIZE_KEY = "PromoRequestSize";
	public static readonly string HAS_NEW_APPS = "ShowNewLabel";

	public static OnePF.JSON[] promos_array;
	public static OnePF.JSON[] dev_apps_array;
	public const int PROMO_HOURS = 24;
	public GameObject button_promo;

    public TextMeshPro PromoTitle; 
	private bool isLobbyTitle;

	private bool show_new = false;
	private string[] files;

	private void OnEnable()
	{
		PromoCacher.OnPromoReady += SetButtonEnable;
	}

	private void OnDisable()
	{
		PromoCacher.OnPromoReady -= SetButtonEnable;
	}

	private void Start()
	{
		// Must be set before Init runs and before PromoItem reads images, since both build file
		// paths from FullPath.
		FullPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "promo" + Path.DirectorySeparatorChar;
		button_promo.SetActive(false);

		Init();
	}

	public void switchTitle()
	{
		PromoTitle.text = isLobbyTitle ? "<size=425>MORE</size>\nGAMES" : "LOBBY";
		isLobbyTitle = !isLobbyTitle;
	}

	public void Init()
	{
		if (!Directory.Exists(FullPath))
		{
			Directory.CreateDirectory(FullPath);
		}

		files = Directory.GetFiles(FullPath).Where(x => x.EndsWith(Extension)).ToArray();

		// With no stored request size, GetInt returns 0, so the count check always passes. The
		// cache is then reused only while the deadline checked by TimerPassed is still ahead.
		if (files.Length >= PlayerPrefs.GetInt(REQUEST_SIZE_KEY) && button_promo != null && !TimerPassed())
		{
			SetButtonEnable();
		}
		else
		{
			GameObject cacher = new GameObject("Temp promo cacher");
			DontDestroyOnLoad(cacher);
			cacher.AddComponent<PromoCacher>().Cache(base_url);
		}
	}

	private bool TimerPassed()
	{
		string value = PlayerPrefs.GetString(TIMER_KEY, string.Empty);
		if (value.Length > 0)
		{
			// The stored string is parsed as a long and compared with DateTime.Now.ToBinary(). A
			// stored value not above the current one counts as passed. A missing key also counts
			// as passed, which forces a new fetch.
			return long.Parse(value) - DateTime.Now.ToBinary() <= 0;
		}
		return true;
	}

	private void SetButtonEnable()
	{
		button_promo.SetActive(true);
        GameObject lable = GameObject.Find("LabelPromoNew");
        
        // The "new" badge is hidden only when the HAS_NEW_APPS flag is 0 or unset.
        if(lable != null && PlayerPrefs.GetInt(HAS_NEW_APPS)==0)
        lable.active=false;
    }

	[Obfuscation(Exclude = true)]
	private void OpenPromo()
	{
		WindowManager.show_window(EGameWindow.wnd_promo);
	}


}

#endregion
