namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Possible states of an ad network adapter.
    /// </summary>
    public enum AdapterState
    {
        /// <summary>
        /// The adapter is not ready.
        /// </summary>
        NotReady = 0,

        /// <summary>
        /// The adapter is initialized and is ready to load ads.
        /// </summary>
        Ready = 1
    }
}
