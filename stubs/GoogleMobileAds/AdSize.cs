// A plain stand-in for the Google Mobile Ads SDK's AdSize (ad services are not rebuilt here).
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }
}
