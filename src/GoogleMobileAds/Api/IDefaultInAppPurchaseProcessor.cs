namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The default purchase flow: the processor chooses which SKUs it accepts and handles each
    /// completed result.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the completed in-app purchase.
        /// </summary>
        /// <param name="result">The result of the in-app purchase.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether the input sku (Android) or product id (iOS) can be
        /// processed.
        /// </summary>
        /// <returns><c>true</c> if the product can be processed; otherwise,
        /// <c>false</c>.</returns>
        /// <param name="sku">SKU to verify.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Android-only; no member of this interface has an iOS counterpart.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
