namespace GoogleMobileAds.Api {
  /// <summary>
  /// Represents a gender value.
  /// </summary>
  public enum Gender {
    /// <summary>
    /// Corresponds to an unknown gender.
    /// </summary>
    Unknown,
    /// <summary>
    /// Corresponds to a male gender.
    /// </summary>
    Male,
    /// <summary>
    /// Corresponds to a female gender.
    /// </summary>
    Female,
  }
}
