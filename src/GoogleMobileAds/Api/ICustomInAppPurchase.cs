namespace GoogleMobileAds.Api
{
    // An "In-App Purchase", aka IAP, that the user has initiated.
    // Can be resolved with RecordResolution();
    public interface ICustomInAppPurchase
    {
        // The product Id, aka Sku, for the IAP.
        string ProductId { get; }

        // Records what the caller did with the IAP.
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
