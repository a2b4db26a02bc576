namespace GoogleMobileAds.Common {
  using GoogleMobileAds.Api;

  // This interface is used to define the methods for the Banner client.
  internal interface IGoogleMobileAdsBannerClient {
    /// <summary>
    /// The position uses one of the six screen anchors defined in AdPosition.
    /// </summary>
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

    void LoadAd(AdRequest request);

    void ShowBannerView();

    void HideBannerView();

    void DestroyBannerView();
  }
}
