namespace GoogleMobileAds.Api
{
	// An interface for processing custom, developer provide In-App Purchases.
	public interface ICustomInAppPurchaseProcessor
	{
		// Event for a custom IAP started on the device.
		void ProcessInAppPurchase(ICustomInAppPurchase purchase);
	}
}
