/*
 * Drives the home screen: star count, best score, grade silhouette, the ad-removal button, an
 * expandable set of option buttons and a quit popup. SetWindowData stores the game-state callback
 * and resets the panels and texts, while Update keeps the star text in step with the user's star
 * count each frame. The start, challenge, brain power and skin buttons hand off through the stored
 * callback or GameUI. Escape toggles the quit popup with a short scale animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Common.Define;
using Common.GameData;

using Framework.Core;
using Framework.Core.Util;
using Framework.Manager.GameData;
using Framework.Manager.Window;
using Framework.Manager.Resource;
using Framework.Manager.Sound;

// Log

/// <summary>
/// <see cref="UIWindow_GameHome"/>
/// </summary>
public class UIWindow_GameHome : WindowBase
{
    #region Define
    #endregion


    #region Member

    [SerializeField] private Text StarText = null;
    [SerializeField] private Text BestScoreText = null;           
    [SerializeField] private Image GradeImage = null;
    [SerializeField] private GameObject NoAdsBtn = null;

    [SerializeField] private GameObject PopupPanel = null;
    [SerializeField] private GameObject UpdatePanel = null;

    [SerializeField] private GameObject[] OptionButtonArray = null;

    private EventHandlerGameState OnGameState;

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

    public override void EscapeWindow()
    {
        // Closing bounces the popup to 1.1, shrinks it to 0.9 and deactivates it at the end of the
        // sequence, which leaves its scale at 0.9. Opening activates it first, so the bounce to
        // 1.1 and back to 1.0 is visible.
        if(PopupPanel.activeInHierarchy)
        {
            // 팝업 닫기
            Sequence sec = DOTween.Sequence();
            sec.Append(PopupPanel.transform.DOScale(1.1f, 0.1f));
            sec.Append(PopupPanel.transform.DOScale(0.9f, 0.1f));
            sec.AppendCallback(delegate ()
            {
                PopupPanel.SetActive(false);
            });
        }
        else
        {
            // 팝업 열기
            PopupPanel.SetActive(true);
            Sequence sec = DOTween.Sequence();
            sec.Append(PopupPanel.transform.DOScale(1.1f, 0.1f));
            sec.Append(PopupPanel.transform.DOScale(1.0f, 0.1f));
        }
    }

    /// <summary>
    /// Parses the displayed text back into an int and rewrites the text only when the user's star
    /// count differs from it.
    /// </summary>
    private void Update()
    {
        // 별 갯수가 변하면
        if(TInstance<UserInfo>.Get().Star != Convert.ToInt32(StarText.text))
        {
            // Set
            StarText.text = TInstance<UserInfo>.Get().Star.ToString();
        }
    }

    #endregion


    #region Function

    public void SetWindowData(EventHandlerGameState onGameState)
    {
        OnGameState = onGameState;

        SetupComponent();
    }

    #endregion


    #region UI Function

    /// <summary> UI 컴포넌트 설정 </summary>
    private void SetupComponent()
    {
        // 설정 비활성화
        PopupPanel.SetActive(false);
        // Both panels start hidden each time window data is set.
        UpdatePanel.SetActive(false);

        // Star
        StarText.text = TInstance<UserInfo>.Get().Star.ToString();

        // Best Score 갱신
        BestScoreText.text = TInstance<UserInfo>.Get().BestScore.ToString();

        // 옵션버튼 오브젝트 SetActive(false)
        for(int i = 0; i < OptionButtonArray.Length; ++i)
        {
            // Option buttons start collapsed; the options button toggles them.
            OptionButtonArray[i].SetActive(false);
        }

        // 등급 이미지 갱신
        GDS_UserGrade grade = GameDBMgr.Data.FindUserGrade(TInstance<UserInfo>.Get().BestScore);

        // When no grade matches the best score, the current sprite is kept.
        if(null != grade)
        {
            GradeImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetSilhouette(grade.Grade));
        }

        // Remove Ads
        if(PlayerPrefs.HasKey("SkipAds"))
        {
            // The stored int is read as a bool, so any nonzero value counts as ads skipped.
            bool isSkipAds = Convert.ToBoolean(PlayerPrefs.GetInt("SkipAds"));
            ResultSkipAds(isSkipAds);
        }
        else
        {
            // On first run, 0 (false) is stored so the key exists next time, and the no-ads button
            // is shown.
            PlayerPrefs.SetInt("SkipAds", Convert.ToInt32(false));
            ResultSkipAds(false);
        }     
    }

    /// <summary> 광고 제거 결과 활성화/비활성화 </summary>
    public void ResultSkipAds(bool isSkipAds)
    {
        // The no-ads button is shown only while ads are not skipped.
        NoAdsBtn.SetActive(false == isSkipAds);
    }

    /// <summary> grade에 실루엣에 해당하는 스프라이트 이름을 리턴해줍니다 </summary>
    /// <param name="grade"> 모드레벨 grade fieldInfo </param>
    private string GetSilhouette(Int32 grade)
    {
        // Grade 3 gives the sprite name UI_Img_Silhouette_Grade03; the leading zero is part of the
        // fixed format text.
        return string.Format("UI_Img_Silhouette_Grade0{0}", grade);
    }

    #endregion UI Function

    #region UI Callback Function

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_Start()
    {
        // Without a callback from SetWindowData, the start button does nothing.
        if(null != OnGameState)
        {
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "START");

            // 충돌처리 하기위해 플레이모드로 변경
            TInstance<UserInfo>.Get().GameMode = GDE_GameMode.NORMAL;

            // 게임 시작 => Block To Block
            OnGameState(GameFlow.StateID.PLAY);
        }
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClik_Option()
    {
        // Each option button flips its own active state, so shown buttons are hidden and hidden
        // ones shown; the click sound plays on every pass through the loop.
        for(int i = 0; i < OptionButtonArray.Length; ++i)
        {
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");

            //옵션버튼을 활성화 시킨다
            bool state = OptionButtonArray[i].activeInHierarchy == false ? true : false;

            OptionButtonArray[i].SetActive(state);
        }
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClikc_Challenge()
    {
        // Passes the stored callback along so the challenge popup can start a game state.
        TInstance<GameUI>.Get().GameUI_ShowChallenge(OnGameState);
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClikc_BrainPower()
    {
        TInstance<GameUI>.Get().GameUI_ShowBrainPower();
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_SkinCollect()
    {
        TInstance<GameUI>.Get().GameUI_ShowSkinCollect();
    }


    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClock_VersionUpdate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.project01");
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_HidePopupWindow()
    {
        // 팝업 닫기 효과
        Sequence sec = DOTween.Sequence();
        // Uses the same close animation as escape; the panel is deactivated only after both scale
        // steps finish.
        sec.Append(PopupPanel.transform.DOScale(1.1f, 0.1f));
        sec.Append(PopupPanel.transform.DOScale(0.9f, 0.1f));
        sec.AppendCallback(delegate()
        {
            PopupPanel.SetActive(false);
        });
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_QuitGame()
    {
        Application.Quit();
    }

    #endregion UI Callback Function
}
