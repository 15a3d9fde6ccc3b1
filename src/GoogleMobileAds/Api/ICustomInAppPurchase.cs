namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An in-app purchase handled by custom code.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        /// <summary>
        /// Takes one PurchaseResolutionType value describing how this purchase ended.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
