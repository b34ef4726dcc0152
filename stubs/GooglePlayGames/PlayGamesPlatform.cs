// Stand-in for Google Play Games (a sign-in service, not available here): Activate, and a
// leaderboard view that logs the scores UnityEngine.Social keeps. The other types are the ones the
// vendored GooglePlayGames and Com/Google files name; they are declared only.
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform activated");
            return Instance;
        }

        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> board in Social.Scores) Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success = 1 }

    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class PendingResult<R> { }

    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject : Com.Google.Android.Gms.Common.Api.Result
    {
        public Com.Google.Android.Gms.Common.Api.Status getStatus() { return new Com.Google.Android.Gms.Common.Api.Status(); }
    }
}
