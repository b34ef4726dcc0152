namespace GooglePlayGames.BasicApi {

    /// <summary>
    /// An enumeration of the source to fetch data from, specifying whether to use
    /// the cache or blocking until a network connection can be made.
    /// </summary>
    public enum DataSource {

        /// <summary>
        /// Read data from the cache, and if not available, fall back to fetching
        /// from the network with a blocking call.
        /// 
        /// This mode reduces power consumption and data usage but may result in stale
        /// data being returned if not synced recently.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Read data from the server with a blocking call.
        /// 
        /// This mode guarantees fresh data in a round trip to a server.
        /// </summary>
        ReadNetworkOnly,
    }
}
