namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;

    /// <summary>
    /// Internal. The outcome of LoadAd comes back only through the two events, so subscribe before
    /// loading.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Called when an error occurs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when a native template ad is loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads the ad with a request instance.
        /// </summary>
        /// <param name="request">Ad request.</param>
        void LoadAd(AdRequest request);
    }
}
