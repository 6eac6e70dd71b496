namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Receives a callback from the Google Mobile Ads SDK when a custom in-app
    /// purchase has occurred.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Process in-app purchase.
        /// </summary>
        /// <param name="purchase">The billing component will handle in-app
        /// purchases.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
