/*
 * Declares a callback-style delegate that reports a numeric progress value for an ID.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
