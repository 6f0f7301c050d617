/*
 * Shows AdMob banners, interstitials and videos with the ad unit ids from the game config. Each ad
 * is requested when the manager is made and again after it has been shown, so a show only finds
 * an ad that has loaded in between. Nothing shows while the "disable ads" flag is on.
 */
using GoogleMobileAds.Api;

public class AdsManager
{
	/// <summary>
	/// Whether the very first lobby entry may show an interstitial; later entries always may.
	/// </summary>
	public static bool interstitialOnOpen = false;

	/// <summary>
	/// Chance in percent of an interstitial on entering the lobby.
	/// </summary>
	public static int lobbyInterstitialChance = 30;

	/// <summary>
	/// The lobby interstitial type: 2 is a video, any other value a static ad.
	/// </summary>
	public static int lobbyInterstitial = 1;

	private static AdsManager instance;

	private BannerView banner;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd video;

	public static AdsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdsManager();
			}
			return instance;
		}
	}

	private AdsManager()
	{
		GameConfData conf = GameConfData.Instance;
		banner = new BannerView(conf.m_AndroidAdMobBanner, AdSize.SmartBanner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest.Builder().Build());
		interstitial = new InterstitialAd(conf.m_AndroidAdMobInter);
		interstitial.LoadAd(new AdRequest.Builder().Build());
		video = RewardBasedVideoAd.Instance;
		video.LoadAd(new AdRequest.Builder().Build(), conf.m_AndroidAdMobRewarded);
	}

	private static bool Disabled
	{
		get { return World.GetBool("disable ads"); }
	}

	/// <summary>
	/// True when a video has loaded and ads are on, so the coins window can offer it.
	/// </summary>
	public bool IsWatchForVideo
	{
		get { return !Disabled && video.IsLoaded(); }
	}

	/// <summary>
	/// Shows a loaded video, else falls back to a static interstitial.
	/// </summary>
	public static void ShowVideo()
	{
		if (Instance.IsWatchForVideo)
		{
			ShowRewardedVideo();
		}
		else
		{
			ShowStatic();
		}
	}

	public static void ShowStatic()
	{
		if (Disabled)
		{
			return;
		}
		InterstitialAd ad = Instance.interstitial;
		if (ad.IsLoaded())
		{
			ad.Show();
		}
		ad.LoadAd(new AdRequest.Builder().Build());
	}

	public static void ShowRewardedVideo()
	{
		if (Disabled)
		{
			return;
		}
		RewardBasedVideoAd ad = Instance.video;
		if (ad.IsLoaded())
		{
			ad.Show();
		}
		ad.LoadAd(new AdRequest.Builder().Build(), GameConfData.Instance.m_AndroidAdMobRewarded);
	}

	public static void ShowBanner()
	{
		if (!Disabled)
		{
			Instance.banner.Show();
		}
	}

	public static void HideBanner()
	{
		Instance.banner.Hide();
	}
}
