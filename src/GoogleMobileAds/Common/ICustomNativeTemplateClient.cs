using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Access to one loaded custom native template ad. Assets are looked up by the string keys
    /// returned from GetAvailableAssetNames.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Get the ID of the ad template.
        string GetTemplateId();

        // Get byte array of the image resource corresponding to the given asset key.
        byte[] GetImageByteArray(string key);

        // Get all available asset names for the current template id.
        List<string> GetAvailableAssetNames();

        // Get text corresponding to the given asset key.
        string GetText(string key);

        // This method tells the Google Mobile Ads SDK that the user has clicked on the
        // custom native ad.
        void PerformClick(string assetName);

        // This method tells the Google Mobile Ads SDK that an impression has been recorded for
        // the current native ad.
        void RecordImpression();
    }
}
