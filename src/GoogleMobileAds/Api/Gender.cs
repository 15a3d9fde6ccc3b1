namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender used for ad targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so a default-initialized Gender reads as Unknown.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
