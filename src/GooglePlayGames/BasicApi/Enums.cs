namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Enumeration for values for the various ways to sort leaderboards.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Scores around the current player.
        /// </summary>
        PlayerCentered = 2,
    }

    /// <summary>
    /// Enumeration for values for the different timespans.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// The daily timespan.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// The weekly timespan.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// The all time timespan.
        /// </summary>
        AllTime = 3,
    }

    /// <summary>
    /// Enumeration for values for the different collections.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The 'public' leaderboard, that is, not the social leaderboard.
        /// </summary>
        Public = 1,

        /// <summary>
        /// The social leaderboard.
        /// </summary>
        Social = 2,
    }

    /// <summary>
    /// Enumeration for values for the view data source option.  This specifies
    /// if the text should be loaded from the locally cached version or if it
    /// should be refreshed from the network.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// The data is read from the local cache when available, otherwise from the network.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// The data is always read from the network.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
