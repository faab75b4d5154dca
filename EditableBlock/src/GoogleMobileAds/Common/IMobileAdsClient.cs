namespace GoogleMobileAds.Common
{
    /// <summary>
    /// A client interface for MobileAd that is used to initialize
    /// the Google mobile ads SDK.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initializes the Google Mobile Ads SDK.
        void Initialize(string appId);

        // Sets the global app volume.
        void SetApplicationVolume(float volume);

        // Sets whether the app is globally muted or not.
        void SetApplicationMuted(bool muted);
    }
}
