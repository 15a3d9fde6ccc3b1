namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Processes in-app purchases through the default purchase flow.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Takes a product ID string and answers whether it counts as valid.
        /// </summary>
        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }
}
