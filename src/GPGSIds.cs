/// <summary>
/// Holds the gems and credits leaderboard identifier strings as compile-time constants.
/// </summary>
public static class GPGSIds {
  public const string leaderboard_world_of_gems = "LEADERBOARD_ID_GEMS";
  public const string leaderboard_world_of_credits = "LEADERBOARD_ID_CREDITS";
}
