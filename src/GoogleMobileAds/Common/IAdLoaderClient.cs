namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    // Interface for an ad loader.
    internal interface IAdLoaderClient
    {
        // Raised when an AdLoader receives a native ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Raised when an AdLoader fails to receive a native ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Returns nothing. Outcomes arrive only through the two events above, so subscribe before
        /// calling.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
