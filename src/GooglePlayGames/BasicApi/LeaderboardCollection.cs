namespace GooglePlayGames.BasicApi
{
    /**
     * The collection to retrieve leaderboard scores from. The currently visible options include:
     *
     * <p>{@link Collection.PUBLIC}</p>
     * <p>{@link Collection.SOCIAL}</p>
     *
     * <p>Note that Collection.SOCIAL is treated as the Game Circle collection
     * for Android platforms, and as a social collection for iOS platforms. </p>
     */
    
    /// <summary>
    /// A collection of leaderboards, from the Unity client.
    /// </summary>
    public enum LeaderboardCollection
    {
        /* The leaderboard will be a collection of the all time highest scores. */
        Public = 1,

        /* The leaderboard will be a collection of either the player's friends. If the platform
         * is Android, this will include the players of the game from Game Circle. If the
         * platform is iOS, this will be friends (and friend of friends) of the authenticated
         * player.
         */
        Social = 2
    }
}
