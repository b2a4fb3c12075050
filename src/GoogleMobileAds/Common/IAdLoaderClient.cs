using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for the native ads loader client.
    public interface IAdLoaderClient
    {
        // Load native custom ad.
        void LoadAd(AdRequest request);

        // Event fired when the native custom template ad has been loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Event fired when the AdLoader fails to receive an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    }
}
