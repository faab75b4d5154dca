// Stand-in for the Google Play Games plugin (sign-in service): a local user that signs in unless
// told to refuse, and records of the achievement reports and the UI pages asked for.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        /// <summary>
        /// Set by a host or a test: while true, every sign-in fails.
        /// </summary>
        public static bool RefuseSignIn;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public readonly List<(string Id, double Progress)> ReportedProgress = new List<(string Id, double Progress)>();
        public int AchievementsUIShown { get; private set; }
        public int LeaderboardUIShown { get; private set; }

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public ILocalUser localUser
        {
            get { return this.user; }
        }

        /// <summary>
        /// Starts a fresh platform (signed out, no records) for the configuration given.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
            this.user.authenticated = false;
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            this.ReportedProgress.Add((id, progress));
            if (callback != null)
                callback(true);
        }

        public void ShowAchievementsUI()
        {
            this.AchievementsUIShown++;
        }

        public void ShowLeaderboardUI()
        {
            this.LeaderboardUIShown++;
        }

        private class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                this.authenticated = !RefuseSignIn;
                if (callback != null)
                    callback(this.authenticated);
            }
        }
    }
}
