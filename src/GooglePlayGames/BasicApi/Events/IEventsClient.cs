namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Specifies the visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Specifies that an event will be hidden from the player.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Specifies that an event is displayed normally.
        /// </summary>
        Revealed = 2,
    }

    /// <summary>
    /// Interface for the EventsClient class.  This interface is used for
    /// Google Play Games event related operations like increment event counters.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Retrieves the set of events.
        /// </summary>
        /// <param name="source">Whether to get updates if the cache is evicted.</param>
        /// <param name="callback">Callback function.</param>
        void FetchAllEvents(
            DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Retrieves an event by the event's ID.
        /// </summary>
        /// <param name="source">Whether to get updates if the cache is evicted.</param>
        /// <param name="eventId">The ID of the event to retrieve.</param>
        /// <param name="callback">Callback function.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments a specific event.
        /// </summary>
        /// <param name="eventId">The ID of the event to increment.</param>
        /// <param name="stepsToIncrement">The number of steps to increment the event.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
