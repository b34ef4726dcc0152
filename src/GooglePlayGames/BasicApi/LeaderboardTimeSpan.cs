namespace GooglePlayGames.BasicApi
{
    /**
     * The time span of which leaderboard scores can be retrieved for. Large timespans have
     * heavier precedence.
     */
    
    /// <summary>
    /// An enumeration of the different timespans that scores are retrieved for,
    /// from the Unity client.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /* The score must have been recorded within the past day. */
        Daily = 1,

        /* The score must have been recorded within the past week. */
        Weekly = 2,

        /* The score is retrieved across all submitted scores. */
        AllTime = 3
    }
}
