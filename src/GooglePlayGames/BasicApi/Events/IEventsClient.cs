using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Events interface to Google+ Play Games.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Asynchronusly gets all the events the current player has recorded so far from the server
        /// or cache (subject to the values of the <code>source</code> flag.
        /// </summary>
        /// <param name="source">
        /// Whether to look at the cache or go straight to the network. Setting this to ReadCacheOrNetwork will
        /// surface data faster, but it may surface stale data.
        /// </param>
        /// <param name="callback">
        /// Callback to be invoked when the request completes. It will be passed a 
        /// <see cref="ResponseStatus"/> and a List of <see cref="IEvent"/>. If status is ok, the
        /// list contains all <see cref="IEvent"/> that game's developers have registered so far with the
        /// game.
        /// </param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Asynchronously gets all the events with a specific ID the current player has recorded so far from the server
        /// or cache (subject to the values of the <code>source</code> flag.
        /// <param name="source">
        /// Whether to look at the cache or go straight to the network. 
        /// Setting this to ReadCacheOrNetwork will surface data faster, but it may surface stale data.
        /// </param>
        /// <param name="eventId">Identifier for the event.</param>
        /// <param name="callback">
        /// Callback to be invoked when the request completes. It will be passed a 
        /// <see cref="ResponseStatus"/> and a <see cref="IEvent"/>. If status is ok, and an event 
        /// has been registered with the given eventId, the second parameter will be the event.
        /// Otherwise the event will be null.
        /// </param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event.
        /// </summary>
        /// <param name="eventId">Identifier of the event to increment.</param>
        /// <param name="stepsToIncrement">Number of steps to increment the event by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
