// Stand-in for Google Play Games (GooglePlayGames): the Social platform here. Sign-in succeeds on a
// later frame; reported scores and achievements are kept; their screens print what was reported.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using Plugins;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            Runner.Later(() =>
            {
                authenticated = true;
                if (PlayGamesPlatform.DebugLogEnabled)
                {
                    Debug.Log("Play Games: signed in");
                }
                callback(true);
            });
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        private readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        /// <summary>
        /// The configuration is ignored here, while Play Games sets up its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (null == instance)
            {
                instance = new PlayGamesPlatform();
            }
        }

        /// <summary> Makes Play Games the platform behind UnityEngine.Social. </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void SignOut()
        {
            user.authenticated = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                if (!scores.ContainsKey(board))
                {
                    scores[board] = new List<long>();
                }
                scores[board].Add(score);
            }
            Answer(callback, ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            }
            Answer(callback, ok);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!user.authenticated)
            {
                Debug.LogError("Play Games: ShowLeaderboardUI needs a signed-in user");
                return;
            }
            List<long> list = scores.GetValueOrDefault(leaderboardId);
            Debug.Log("Play Games leaderboard " + leaderboardId + ": " + (null == list ? "no scores reported"
                : "best " + list.Max() + " of " + list.Count + " reported (" + string.Join(", ", list) + ")"));
        }

        public void ShowAchievementsUI()
        {
            if (!user.authenticated)
            {
                Debug.LogError("Play Games: ShowAchievementsUI needs a signed-in user");
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, double> a in achievements)
            {
                lines.Add(a.Key + " " + a.Value + "%");
            }
            Debug.Log("Play Games achievements: " + (0 == lines.Count ? "none reported" : string.Join(", ", lines)));
        }

        private static void Answer(Action<bool> callback, bool ok)
        {
            Runner.Later(() =>
            {
                if (null != callback)
                {
                    callback(ok);
                }
            });
        }
    }
}
