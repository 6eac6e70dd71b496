namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines how a purchase should be resolved.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure is 0, so a resolution left at its default value counts as a failure rather than
        /// a success.
        /// </summary>
        Failure = 0,       // The in-app billing purchase failed.
        Success = 1,       // The in-app billing purchase succeeded.
        Cancelled = 2,     // The in-app billing purchase was cancelled.
        InvalidProduct = 3 // The product was invalid or unknown.
    }

    /// <summary>
    /// Represents a custom in-app purchase.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product ID.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
