#if UNITY_ANDROID

using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr,
            Action<GooglePlayGames.BasicApi.CommonStatusCodes,
                   GooglePlayGames.BasicApi.PlayerStats>
            callback);

    }

}
#endif
