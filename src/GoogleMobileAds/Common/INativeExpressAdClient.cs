namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;

    /// <summary>
    /// Internal per-platform client for native express ads, with the same shape as the banner
    /// client. CreateNativeExpressAdView makes the view the later load, show, hide and destroy
    /// calls use. Load results arrive only through the loaded and failed events. Opening, closing
    /// and leaving the app have their own events.
    /// </summary>
    internal interface INativeExpressAdClient
    {
        /// <summary>
        /// Called when an ad is received by the ad view.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Called when an ad request failed.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when an ad opened an overlay that covers the screen.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Called when a user closes the overlay.
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Called when an ad is leaving the application (for example, launching 
        /// the Play Store).
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates the native express ad view.
        /// </summary>
        /// <param name="adUnitId">Ad unit identifier.</param>
        /// <param name="adSize">Ad size.</param>
        /// <param name="position">Ad position.</param>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                                       AdPosition position);

        /// <summary>
        /// Loads the ad with a request instance.
        /// </summary>
        /// <param name="request">Ad request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the native express ad view.
        /// </summary>
        void ShowNativeExpressAdView();

        /// <summary>
        /// Hides the native express ad view.
        /// </summary>
        void HideNativeExpressAdView();

        /// <summary>
        /// Destroys the native express ad view.
        /// </summary>
        void DestroyNativeExpressAdView();
    }
}
