// Stands in for GooglePlayGames.PlayGamesPlatform (Play Games plugin 0.9): sign-in, achievements and leaderboards.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        private bool authenticated;

        /// <summary>
        /// The configuration is ignored; the plugin keeps it for the client it builds.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("[PlayGames] InitializeInstance");
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("[PlayGames] Activate");
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Authenticate(callback, false);
        }

        /// <summary>
        /// Sign-in always succeeds at once, silent or not; the plugin's sign-in can fail or wait on
        /// the user.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            Debug.Log("[PlayGames] Authenticate silent=" + silent);
            authenticated = true;
            callback(true);
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[PlayGames] ReportProgress " + achievementID + " " + progress);
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[PlayGames] ReportScore " + board + " " + score);
            callback(authenticated);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[PlayGames] ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[PlayGames] ShowLeaderboardUI");
        }
    }
}
