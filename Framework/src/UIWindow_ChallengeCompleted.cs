/*
 * Plays a one-shot completion animation when shown and, once it has stopped, sends the game back
 * to the home state and hides itself. Update polls the animation every frame, and the callback
 * stored by SetWindowData gates the handoff.
 */
using UnityEngine;
using UnityEngine.UI;

using Framework.Core;
using Framework.Core.Util;
using Framework.Manager.Window;

/// <summary>
/// <see cref="UIWindow_ChallengeCompleted"/>
/// </summary>
public class UIWindow_ChallengeCompleted : WindowBase
{
    #region Define

    private readonly string ANI_NAME_COMPLETED = "ChallengeCompleted";

    #endregion Define


    #region Member

    private Animation completedAni = null;

    private EventHandlerGameState OnGameState = null;

    #endregion Member


    #region Constructor
    #endregion Constructor


    #region Unity Framework

    private void Awake()
    {
        completedAni = GetComponent<Animation>();
    }

    private void Update()
    {
        // All three conditions must hold, so a missing Animation component or a callback that was
        // never set keeps the window open.
        if(null != completedAni && false == AnimationUtil.IsPlayingAnimation(completedAni, ANI_NAME_COMPLETED) && null != OnGameState)
        {
            // Callback
            OnGameState(GameFlow.StateID.HOME);

            // Hide Window
            TInstance<GameUI>.Get().GameUI_HideChallengeCompleted();
        }
    }

    #endregion Unity Framework


    #region Function

    public override void InitWindow(WinKey winKey, WindowMgr windowMgr)
    {
        base.InitWindow(winKey, windowMgr);
    }
    
    public void SetWindowData(EventHandlerGameState onGameState)
    {
        OnGameState = onGameState;

        SetupComponent();
    }

    #endregion Function


    #region UI Function

    /// <summary> UI 컴포넌트 설정 </summary>
    private void SetupComponent()
    {
        if(null != completedAni)
        {
            // Plays once at normal speed; when it ends, Update performs the handoff.
            AnimationUtil.PlayAnimation(completedAni, ANI_NAME_COMPLETED, WrapMode.Once, 1f);
        }
    }

    #endregion UI Function
}
