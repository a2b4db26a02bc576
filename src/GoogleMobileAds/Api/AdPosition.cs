namespace GoogleMobileAds.Api {
  /// <summary>
  /// Represents the ad position. These values can be used to position
  /// an ad on the screen.
  /// </summary>
  public enum AdPosition {
    /// <summary>
    /// Ad will be positioned at the top center.
    /// </summary>
    Top,
    /// <summary>
    /// Ad will be positioned at the bottom center.
    /// </summary>
    Bottom,
    /// <summary>
    /// Ad will be positioned at the top left.
    /// </summary>
    TopLeft,
    /// <summary>
    /// Ad will be positioned at the top right.
    /// </summary>
    TopRight,
    /// <summary>
    /// Ad will be positioned at the bottom left.
    /// </summary>
    BottomLeft,
    /// <summary>
    /// Ad will be positioned at the bottom right.
    /// </summary>
    BottomRight,
  }
}
