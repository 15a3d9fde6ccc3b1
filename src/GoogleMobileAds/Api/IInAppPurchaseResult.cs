namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Result of a completed in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        /// <summary>
        /// ProductId names the item, and FinishPurchase acts on this same result.
        /// </summary>
        void FinishPurchase();
    }
}
