/*
 * Connects the game to Google Play Games through Unity's Social API. Initialize activates Play
 * Games, and sign-in state is then read live from Social.localUser rather than kept in this class.
 * The leaderboard, score and achievement methods share one pattern: when signed in they act at
 * once; otherwise they start a sign-in and, on success, call themselves again, now taking the
 * signed-in branch. A failed sign-in ends that chain with a warning and no further attempt.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Framework.Core;

namespace Framework.Plugin
{
    /// <summary>
    /// Wraps Play Games sign-in, leaderboard and achievement calls. Call Initialize first, so that
    /// Social.Active is the Play Games platform that the casts below expect.
    /// </summary>
    public class AppMarketAuth
    {


        //---------------------------------------------
        // singleton
        private static AppMarketAuth _instance = null;
        /// <summary>
        /// Created on the first read of Instance; every later read returns that same object.
        /// </summary>
        public static AppMarketAuth Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppMarketAuth();
                }
                return _instance;
            }
        }

        //---------------------------------------------
        // APIs

        public bool Authenticated
        {
            // Read on every call rather than cached, so a sign-in or sign-out made elsewhere shows
            // up at once.
            get { return Social.localUser.authenticated; }
        }

        // 앱마켓 초기화
        public void Initialize()
        {
            //- GOOGLE PLAY
            // google play game api client configuration 생성, 활성화
            var config = new PlayGamesClientConfiguration.Builder().Build();
            // InitializeInstance must run before Activate so that the activated platform uses this
            // configuration.
            PlayGamesPlatform.InitializeInstance(config);
            // Turns off the plugin's own debug logging; this class's warnings still appear.
            PlayGamesPlatform.DebugLogEnabled = false;

            PlayGamesPlatform.Activate();
        }

        // 앱마켓 구글 로그인
        public void SignInToAppMarket(EventHandlerParam_Bool result)
        {
            // An already signed-in user gets no callback at all, so a caller waiting on result
            // must check Authenticated itself.
            if (Authenticated)
            {
                Debug.LogWarning("Ignoring repeated call to Authenticate()");
                return;
            }

            // result receives the flag for both outcomes, from inside the platform's callback
            // rather than before this method returns.
            Social.localUser.Authenticate((bool success) =>
            {
                if (!success)
                    Debug.LogWarning("Google Auth Fail!");
                result(success);
            }
            );
        }

        public void SignOutFromAppMarket()
        {
            // Goes through PlayGamesPlatform.Instance directly, since Unity's Social API has no
            // sign-out call.
            PlayGamesPlatform.Instance.SignOut();
        }

        public void ShowLeaderboardUI()
        {
            if (Authenticated)
            {
                var platform = Social.Active as PlayGamesPlatform;
                platform.ShowLeaderboardUI(GPGSIds.leaderboard_bestscore);
            }
            else
            {
                // On success the recursive call finds Authenticated true and shows the board, so
                // one call makes at most one sign-in attempt.
                Social.localUser.Authenticate((bool success) =>
                {
                    if (!success)
                    {
                        Debug.LogWarning("app market auth fail!");
                        return;
                    }

                    ShowLeaderboardUI();
                }
                );
            }

        }

        public void ReportScore( long score )
        {
            if (Authenticated)
            {
                // Both the signed-in and retried paths post to the same leaderboard; a failed post
                // is only logged and not retried.
                Social.ReportScore(score, GPGSIds.leaderboard_bestscore,
                    (bool success) =>
                    {
                        if (!success)
                            Debug.LogWarning("app market report score fail!");
                    }
                    );
            }
            else
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (!success)
                    {
                        Debug.LogWarning("app market auth fail!");
                        return;
                    }

                    // score is captured by the lambda, so the value passed in first is the one
                    // reported after sign-in.
                    ReportScore(score);
                }
                );
            }
            
        }

        public void ShowAchievementUI()
        {
            if (Authenticated)
            {
                var platform = Social.Active as PlayGamesPlatform;
                platform.ShowAchievementsUI();
            }
            else
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (!success)
                    {
                        Debug.LogWarning("app market auth fail!");
                        return;
                    }
                    ShowAchievementUI();

                }
                );
            }
               
        }

        public void ReportAchievement( string achievementID )
        {
            if (Authenticated)
            {
                // Progress 100.0 reports the achievement as complete in one call; there is no
                // partial progress path here.
                Social.ReportProgress(achievementID, 100.0f, (bool success) =>
                {
                    if (!success)
                        Debug.LogWarning("app market report progress fail!");
                });
            }
            else
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (!success)
                    {
                        Debug.LogWarning("app market auth fail!");
                        return;
                    }

                    ReportAchievement(achievementID);
                }
                );
            }
        }
    }
}
