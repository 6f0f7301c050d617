// Stand-in for the Google Mobile Ads in-app purchase types that src/GoogleMobileAds/Android/CustomInAppPurchase.cs implements.
namespace GoogleMobileAds.Api
{
	public interface ICustomInAppPurchase
	{
		string ProductId { get; }
		void RecordResolution(PurchaseResolutionType resolution);
	}

	// The caller names no value; it passes the resolution on as its integer.
	public enum PurchaseResolutionType
	{
	}
}
