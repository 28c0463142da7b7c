// Stands in for GoogleMobileAds.Api.AdRequest (Google Mobile Ads Unity plugin v3): an empty ad request.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
