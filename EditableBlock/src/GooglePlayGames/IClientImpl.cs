/*
 * Lists what a platform-specific Play Games client supplies: token clients, platform
 * configuration, popup placement on a native API client handle, and player stats.
 */
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    /// <summary>
    /// Achievement id, progress value, and a callback receiving success.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(bool reset);

        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);        

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }
}
