// Stand-in for Unity's Social API as Google Play Games serves it (a sign-in service, not available
// here): the local user signs in with success, and each leaderboard keeps the last score reported.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        private static readonly LocalUser User = new LocalUser();

        /// <summary>The last score reported to each leaderboard id.</summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return User; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            callback(true);
        }
    }
}
