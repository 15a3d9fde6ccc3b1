namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Processes in-app purchases with custom code.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// The purchase passed in provides RecordResolution for reporting its outcome.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
