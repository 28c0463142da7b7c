/*
 * Lists native ad kinds; CustomTemplate is the only member and the default.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
