namespace GoogleMobileAds.Api
{
    /// <summary>
    /// One completed purchase, identified by ProductId; FinishPurchase closes it out.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// The SKU (Android) or product id (iOS) associated with this purchase.
        /// </summary>
        /// <value>The SKU or product id.</value>
        string ProductId { get; }

        /// <summary>
        /// Finishes the purchase.
        /// </summary>
        void FinishPurchase();
    }
}
