// Stands in for the Google Mobile Ads plugin v3 view types the scripts only name.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }

    public enum AdPosition
    {
        Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center
    }

    public class BannerView
    {
    }
}
