namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Abstraction around the logic to fetch server and access tokens.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Gets the email address of the signed in player.
        /// </summary>
        /// <returns>The email address of the signed in player.</returns>
        string GetEmail();

        /// <summary>
        /// Gets the email address of the signed in player.
        /// </summary>
        /// <param name="callback">Callback to be invoked after the email
        /// address is fetched.</param>
        void GetEmail(Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Gets an OAuth access token for the signed in player and app.
        /// </summary>
        /// <returns>An OAuth access token for the signed in player and app.</returns>
        string GetAccessToken();

        /// <summary>
        /// Gets the id token nonblocking.
        /// </summary>
        /// <param name="serverClientId">Server client identifier.</param>
        /// <param name="idTokenCallback">Callback to be invoked after the
        /// id token is fetched.</param>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// Sets the consent rationale string.
        /// </summary>
        /// <param name="rationale">Rationale for the scope request.</param>
        void SetRationale(string rationale);
    }
}
