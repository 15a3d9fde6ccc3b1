namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Kinds of native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is 0, the default of any NativeAdType variable.
        /// </summary>
        CustomTemplate = 0,
    }
}
