namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The gender of the user an ad request targets.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is first, so it is the default value, 0.
        /// </summary>
        Unknown,

        Male,

        Female
    }
}
