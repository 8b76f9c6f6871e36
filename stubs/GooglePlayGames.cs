// Stand-in for Google Play Games (GooglePlayGames): a small in-memory games service where sign-in succeeds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        public Dictionary<string, double> achievements = new Dictionary<string, double>();
        public Dictionary<string, long> leaderboards = new Dictionary<string, long>();

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public bool IsAuthenticated() => authenticated;

        /// <summary>
        /// Authenticate here sets authenticated and reports success at once; the real Play Games
        /// platform runs a sign-in with the service, which can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
                achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            callback(authenticated);
        }

        /// <summary>
        /// The board keeps the player's best score.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
                leaderboards[board] = Math.Max(score, leaderboards.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievements.Select(a => new PlayGamesAchievement(a.Key, a.Value >= 100)).ToArray<IAchievement>());
        }

        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("leaderboard " + board + ": " + (leaderboards.TryGetValue(board, out var best) ? "best " + best : "no scores"));
        }
    }

    record PlayGamesAchievement(string id, bool completed) : IAchievement;
}
