namespace GooglePlayGames.BasicApi
{

    /**
     * The start of where scores are retrieved from. Retrieval can either start from
     * the top of the score list, or can be centered around the currently signed in player's
     * score. The following are the permitted options.
     */
    
    /// <summary>
    /// Describes how to retrieve items from the leaderboard.
    /// </summary>
    public enum LeaderboardStart
    {
        /* The top scores are retrieved based on score. */
        TopScores = 1,

        /* Player centered retrieval, where the scores of the current
         * player and what they perceive are most relevant is retrieved.
         * These scores can be a mixture of social and public, depending
         * on availibility.
         */
        PlayerCentered = 2
    }
}
