using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Client equivalent for a CustomNativeTemplateAd constructed from a request. This should be
    /// implemented by plugins looking to interact with internal custom native template ad events
    /// and functionality.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        /// <summary>
        /// Images come back as raw bytes and text as strings, each looked up by asset key.
        /// </summary>
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
