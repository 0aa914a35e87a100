/*
 * Acts as the point through which callers precache, show, hide and pass data to the game's UI
 * windows, all through the WindowMgr returned by TInstance<WindowMgr>.Get(). CreateInstance builds
 * a "[GAME_UI]" GameObject on the UI layer and adds this component, but only when
 * TInstance<GameUI>.Get() returns null. Initialize then precaches eight window keys. Each Show
 * method looks its window up by GameWinKey, shows it immediately and then hands the caller's
 * handlers to the window's SetWindowData. Each Hide method hides immediately, and the play and
 * result variants also call ClearWindowData. Every method first checks that GetWindow finds the
 * window and otherwise does nothing.
 */
using UnityEngine;

using Framework.Core;
using Framework.Manager.Window;


public class GameUI : TInstance<GameUI>
{
    #region [PUBLIC | METHOD]

    /// <summary>
    /// Run this before the Show and Hide methods below, since each of those silently does nothing
    /// when GetWindow returns null for its key; the eight keys precached here are exactly the ones
    /// those methods use.
    /// </summary>
    public void Initialize()
    {
        // 초기 프리캐싱 설정...
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_GameLoading);
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_GameHome);
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_GamePlay);
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_GameResult);
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_Challenge);
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_BrainPower);
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_SkinCollect);
        TInstance<WindowMgr>.Get().PrecacheWindow(GameWinKey.UIWindow_ChallengeCompleted);
    }

    /// <summary>
    /// Shows the loading window at once and then gives it onCreateGameFlow; the handler is set only
    /// after ShowWindow returns, so code that runs inside ShowWindow cannot see it yet.
    /// </summary>
    public void GameUI_ShowGameLoading(EventHandlerParam_Empty onCreateGameFlow)
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameLoading))
        {
            // 데이터 설정...
            UIWindow_GameLoading window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameLoading) as UIWindow_GameLoading;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_GameLoading, isImmediate: true);

            // The key must map to a UIWindow_GameLoading, because if the as cast fails, window is
            // null and this call throws; the same cast rule holds for every Show and data method
            // in this class.
            window.SetWindowData(onCreateGameFlow);
        }
    }

    public void GameUI_HideGameLoading()
    {
        if (null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameLoading))
        {
            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_GameLoading, isImmediate: true);
        }
    }

    /// <summary>
    /// Calls OnAuthComplete on the loading window without changing its visibility, and does nothing
    /// if the window is not found.
    /// </summary>
    public void GameUI_AuthCompleteGameLoading()
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameLoading))
        {
            // 데이터 가져오기...
            UIWindow_GameLoading window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameLoading) as UIWindow_GameLoading;

            // 설정...
            window.OnAuthComplete();
        }
    }

    /// <summary>
    /// Follows the same pattern as GameUI_ShowGameLoading, handing the home window onGameState
    /// after it is shown.
    /// </summary>
    public void GameUI_ShowGameHome(EventHandlerGameState onGameState)
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameHome))
        {
            // 데이터 설정...
            UIWindow_GameHome window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameHome) as UIWindow_GameHome;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_GameHome, isImmediate: true);

            window.SetWindowData(onGameState);
        }
    }

    public void GameUI_HideGameHome()
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameHome))
        {
            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_GameHome, isImmediate: true);
        }
    }

    /// <summary>
    /// Passes isSkipAds straight to the home window's ResultSkipAds and leaves the window's
    /// visibility as it is.
    /// </summary>
    public void GameUI_SkipAdsGameHome(bool isSkipAds)
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameHome))
        {
            // 데이터 가져오기...
            UIWindow_GameHome window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameHome) as UIWindow_GameHome;

            // 설정...
            window.ResultSkipAds(isSkipAds);
        }
    }

    public void GameUI_ShowGamePlay(EventHandlerSingleRoShamBo onSingleCometRoShamBoResult, EventHandlerMultiRoShamBo onMultiCometRoShamBoResult, EventHandlerCheckMultiComet onCheckNextMultiComet)
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GamePlay))
        {
            // 데이터 설정...
            UIWindow_GamePlay window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GamePlay) as UIWindow_GamePlay;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_GamePlay, isImmediate: true);

            // All three handlers are set together after the window is shown, in SetWindowData's
            // order: single result, multi result, then next-multi check; GameUI_HideGamePlay pairs
            // this with ClearWindowData.
            window.SetWindowData(onSingleCometRoShamBoResult, onMultiCometRoShamBoResult, onCheckNextMultiComet);
        }
    }

    /// <summary>
    /// Unlike the loading, home, challenge, completed, brain-power and skin windows, the play and
    /// result windows also get ClearWindowData, called after HideWindow so the window is already
    /// hidden when its data is cleared.
    /// </summary>
    public void GameUI_HideGamePlay()
    {
        if (null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GamePlay))
        {
            // 데이터 가져오기...
            UIWindow_GamePlay window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GamePlay) as UIWindow_GamePlay;

            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_GamePlay, isImmediate: true);

            // 데이터 초기화 해주기...
            window.ClearWindowData();
        }
    }

    public void GameUI_ShowGameResult(EventHandlerGameState onGameState)
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameResult))
        {
            // 데이터 설정...
            UIWindow_GameResult window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameResult) as UIWindow_GameResult;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_GameResult, isImmediate: true);

            // GameUI_HideGameResult calls ClearWindowData on this window, so every new show must
            // supply onGameState again through this call.
            window.SetWindowData(onGameState);
        }
    }

    public void GameUI_HideGameResult()
    {
        if (null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameResult))
        {
            // 데이터 가져오기...
            UIWindow_GameResult window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_GameResult) as UIWindow_GameResult;

            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_GameResult, isImmediate: true);

            // 데이터 초기화 해주기...
            window.ClearWindowData();
        }
    }

    /// <summary>
    /// The challenge and challenge-completed windows use the same show-then-SetWindowData order
    /// with a game-state handler, but their Hide methods leave the window data in place.
    /// </summary>
    public void GameUI_ShowChallenge(EventHandlerGameState onGameState)
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_Challenge))
        {
            // 데이터 설정...
            UIWindow_Challenge window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_Challenge) as UIWindow_Challenge;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_Challenge, isImmediate: true);

            window.SetWindowData(onGameState);
        }
    }

    public void GameUI_HideChallenge()
    {
        if (null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_Challenge))
        {
            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_Challenge, isImmediate: true);
        }
    }

    public void GameUI_ShowChallengeCompleted(EventHandlerGameState onGameState)
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_ChallengeCompleted))
        {
            // 데이터 설정...
            UIWindow_ChallengeCompleted window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_ChallengeCompleted) as UIWindow_ChallengeCompleted;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_ChallengeCompleted, isImmediate: true);

            window.SetWindowData(onGameState);
        }
    }

    public void GameUI_HideChallengeCompleted()
    {
        if (null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_ChallengeCompleted))
        {
            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_ChallengeCompleted, isImmediate: true);
        }
    }

    /// <summary>
    /// The brain-power and skin-collect windows take no handler; their parameterless SetWindowData
    /// runs after they are shown.
    /// </summary>
    public void GameUI_ShowBrainPower()
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_BrainPower))
        {
            // 데이터 설정...
            UIWindow_BrainPower window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_BrainPower) as UIWindow_BrainPower;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_BrainPower, isImmediate: true);

            window.SetWindowData();
        }
    }

    public void GameUI_HideBrainPower()
    {
        if (null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_BrainPower))
        {
            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_BrainPower, isImmediate: true);
        }
    }

    public void GameUI_ShowSkinCollect()
    {
        if(null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_SkinCollect))
        {
            // 데이터 설정...
            UIWindow_SkinCollect window = TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_SkinCollect) as UIWindow_SkinCollect;

            // 윈도우 보여주기...
            TInstance<WindowMgr>.Get().ShowWindow(GameWinKey.UIWindow_SkinCollect, isImmediate: true);

            window.SetWindowData();
        }
    }

    public void GameUI_HideSkinCollect()
    {
        if (null != TInstance<WindowMgr>.Get().GetWindow(GameWinKey.UIWindow_SkinCollect))
        {
            // 윈도우 감춰주기...
            TInstance<WindowMgr>.Get().HideWindow(GameWinKey.UIWindow_SkinCollect, isImmediate: true);
        }
    }

    #endregion


    #region [STATIC | METHOD]

    /// <summary>
    /// Does nothing when TInstance&lt;GameUI&gt;.Get() already returns an instance, so repeated
    /// calls do not add a second component through this path; Initialize is not called here and
    /// must be called separately.
    /// </summary>
    public static void CreateInstance()
    {
        if(null == TInstance<GameUI>.Get())
        {
            // The host object is placed at the world origin on the layer named "UI" before the
            // component is added.
            var gObject = new GameObject("[GAME_UI]");
            gObject.transform.position = Vector3.zero;
            gObject.layer = LayerMask.NameToLayer("UI");

            // 컴포넌트 등록...
            gObject.AddComponent<GameUI>();
        }
    }

    #endregion
}
