namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad type
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// This is the recommended ads for monetization
        /// See <see href="https://developers.google.com/admob/android/native/start#custom_templates">here</see>
        /// for details.
        /// </summary>
        CustomTemplate
    }
}
