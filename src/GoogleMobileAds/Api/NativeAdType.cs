namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// An ad that has CustomClickActions.
        /// </summary>
        CustomTemplate,
    }
}
