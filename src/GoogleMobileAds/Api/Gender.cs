namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the different gender values defined for targeting purposes.
    /// <see cref="AdRequest.Builder.SetGender(Gender)"/>
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The gender is not known.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Indicates a male gender.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Indicates a female gender.
        /// </summary>
        Female = 2
    }
}
