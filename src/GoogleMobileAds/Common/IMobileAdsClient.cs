using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for the mobile ads client.
    public interface IMobileAdsClient
    {
        // Initialize the SDK.
        void Initialize(string appId);

        // Set the application volume for ads.
        void SetApplicationVolume(float volume);

        // Set whether the application is muted for ads.
        void SetApplicationMuted(bool muted);

        // Used to control whether the native iOS SDK pauses on background.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
