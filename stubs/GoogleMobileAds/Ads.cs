// Stand-in for the Google Mobile Ads plugin: an ad network with no fill (nothing is ever loaded); banners keep IsShown.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class BannerView
	{
		public bool IsShown { get; private set; }

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			IsShown = true;
		}

		public void Hide()
		{
			IsShown = false;
		}
	}

	public class InterstitialAd
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		/// <summary>
		/// Always false in this stub, so no ad is ever shown, while the plugin reports true once an
		/// ad has loaded.
		/// </summary>
		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
		}
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		public void LoadAd(AdRequest request, string adUnitId)
		{
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
		}
	}
}
