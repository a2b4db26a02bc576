namespace GoogleMobileAds.Common {
  // This interface is used to define common callback events of all ad types.
  internal interface IAdListener {
    /// <summary>
    /// Implementations raise the matching ad event; a failed load carries its message.
    /// </summary>
    void FireAdLoaded();
    void FireAdFailedToLoad(string message);
    void FireAdOpened();
    void FireAdClosing();
    void FireAdClosed();
    void FireAdLeftApplication();
  }
}
