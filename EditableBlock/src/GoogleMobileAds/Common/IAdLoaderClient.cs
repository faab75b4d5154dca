using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// AdLoader client interface.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Results of LoadAd arrive only through these events, since LoadAd returns nothing.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads a NativeExpress/Advanced ad.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
