using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform access to one custom native template ad. Assets are looked up by key, so keys for
    /// GetImageByteArray, GetText and PerformClick should come from GetAvailableAssetNames.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the template id for this custom native template ad.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns a byte[] of the value of the CustomTemplateAd asset with the given key.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns the available asset names for CustomTemplateAd
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns a string of the value of the CustomTemplateAd image asset with the given key.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Called when the title is clicked. This method will trigger OnAdLeavingApplication ＆
        /// OnAdOpened event. This method can only be called if the CustomTemplateAd has
        /// enableCustomClickAction enabled.
        /// </summary>
        void PerformClick(String assetName);

        /// <summary>
        /// This method tells the Google Mobile Ads SDK that you have displayed the
        /// CustomTemplateAd, allowing the SDK to record that impression. This method can only
        /// be called if the CustomTemplateAd has enableCustomClickAction enabled.
        /// </summary>
        void RecordImpression();
    }
}
