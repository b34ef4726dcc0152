namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility of an event to the player.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Event is displayed after players play through the game after registering it with the game's badge title or
        /// event name
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Unconditionally shows the event to the player on events list in games UI.
        /// </summary>
        Revealed = 2
    }
}
