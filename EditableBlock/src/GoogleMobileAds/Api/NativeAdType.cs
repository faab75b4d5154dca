namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates all Native ad formats supported by the Google Mobile Ads Unity plugin.
    /// </summary>
    public enum NativeAdType {
        /// <summary>
        /// The only member, so it is also the default value.
        /// </summary>
        CustomTemplate
    }
}
