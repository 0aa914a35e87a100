/*
 * Animates a loading gauge from empty to full and starts the game flow only after both the gauge
 * has finished and authentication has been reported. SetWindowData stores the flow callback and
 * starts the fill coroutine. OnAuthComplete and OnLoadingComplete each set their flag and call
 * CreateGameFlow. In either order, once both flags are set, CreateGameFlow hides the window and
 * runs the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Framework.Core;
using Framework.Core.Util;
using Framework.Manager.Window;
using Framework.Manager.Resource;
using Framework.Manager.Localization;

/// <summary>
/// <see cref="UIWindow_GameLoading"/>
/// </summary>
public class UIWindow_GameLoading : WindowBase
{
    #region Define
    #endregion


    #region Member
    [SerializeField] private Image LoadingGageFill = null;
    [SerializeField] private RectTransform LoadingGageBar = null;
    [SerializeField] private RectTransform LoadingGageLine = null;

    private float currentValue = 0f;
    private float elapsedTime = 0f;
    /// <summary>
    /// Minimum time between gauge steps; set to 0.03 seconds in SetupComponent.
    /// </summary>
    private float tickTime = 0f;

    private bool isAuthComplete = false;
    private bool isLoadingComplete = false;

    private EventHandlerParam_Empty OnCreateGameFlow = null;

    #endregion


    #region Constructor
    #endregion


    #region Interface
    #endregion


    #region Framework

    public override void InitWindow(WinKey winKey, WindowMgr windowMgr)
    {
        base.InitWindow(winKey, windowMgr);
    }

    #endregion


    #region Function

    public void SetWindowData(EventHandlerParam_Empty onCreateGameFlow)
    {
        OnCreateGameFlow = onCreateGameFlow;

        SetupComponent();
    }

    #endregion


    /// <summary> UI 셋팅 </summary>
	private void SetupComponent()
    {
        tickTime = 0.03f;

        StartCoroutine(this.OnLoading(0.0f, 1.0f));
    }

    /// <summary> 로딩바 </summary>
    /// <param name="startValue"></param>
    /// <param name="endValue"></param>
    private System.Collections.IEnumerator OnLoading(float startValue, float endValue)
    {
        // Each step, taken after at least tickTime has accumulated, adds 0.01. The loop therefore
        // runs until currentValue passes 1.0, roughly a hundred steps or at least about three
        // seconds.
        while (endValue >= currentValue)
        {
            yield return new WaitForFixedUpdate();

            elapsedTime += Time.deltaTime;

            if(elapsedTime >= tickTime)
            {
                // 피벗중앙이므로 width의 50%를 위치시킴
                float startBarPosition = LoadingGageBar.rect.width * currentValue - LoadingGageBar.rect.width * 0.5f;

                elapsedTime = 0f;

                currentValue += 0.01f;
                LoadingGageFill.fillAmount = currentValue;

                // Line
                LoadingGageLine.transform.localPosition = Vector3.right * startBarPosition;
            }
        }

        OnLoadingComplete();
    }

    #region UI Callback Function

    /// <summary> 인증완료 </summary>
    public void OnAuthComplete()
    {
        isAuthComplete = true;

        CreateGameFlow();
    }

    #endregion UI Callback Function

    /// <summary> 로딩완료 </summary>
    private void OnLoadingComplete()
    {
        isLoadingComplete = true;

        CreateGameFlow();
    }

    #region ETC

    /// <summary> 게임흐름 생성 </summary>
    private void CreateGameFlow()
    {
        // Both flags must be set and the callback present, so whichever of auth or loading
        // finishes last triggers the hide and the flow start.
        if(isAuthComplete && isLoadingComplete && null != OnCreateGameFlow)
        {
            // 로딩게이지 끄기
            TInstance<GameUI>.Get().GameUI_HideGameLoading();

            // 게임흐름패턴 생성 (최초실행 : Game Title)
            OnCreateGameFlow();
        }
    }

    #endregion ETC
}
