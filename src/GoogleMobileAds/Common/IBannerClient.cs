namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;

    /// <summary>
    /// Internal per-platform banner client. CreateBannerView makes the view that LoadAd, show, hide
    /// and destroy then act on. Loading results come back only through OnAdLoaded and
    /// OnAdFailedToLoad. The other events report the overlay opening, closing and the user leaving
    /// the app.
    /// </summary>
    internal interface IBannerClient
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
        /// Called when an ad is leaving the application 
        /// (for example, launching the Play Store).
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates the banner view.
        /// </summary>
        /// <param name="adUnitId">Ad unit identifier.</param>
        /// <param name="adSize">Ad size.</param>
        /// <param name="position">Ad position.</param>
        void CreateBannerView(string adUnitId, AdSize adSize,
                              AdPosition position);

        /// <summary>
        /// Loads the ad with a request instance.
        /// </summary>
        /// <param name="request">Ad request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner view.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
