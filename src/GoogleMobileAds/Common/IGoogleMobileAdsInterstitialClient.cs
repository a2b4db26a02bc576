namespace GoogleMobileAds.Common {
  using GoogleMobileAds.Api;

  // This interface is used to define the methods for the Interstitial client.
  internal interface IGoogleMobileAdsInterstitialClient {
    void CreateInterstitialAd(string adUnitId);

    void LoadAd(AdRequest request);

    bool IsLoaded();

    void ShowInterstitial();

    void DestroyInterstitial();

    /// <summary>
    /// Passes the purchase listener and the public key used to validate in-app billing purchases.
    /// </summary>
    void SetInAppPurchaseParams(IInAppPurchaseListener listener,string androidPublicKey);
  }
}
