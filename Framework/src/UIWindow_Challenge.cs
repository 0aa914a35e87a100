/*
 * Presents the three challenge modes as pages of a horizontally sliding panel, each page holding a
 * fixed number of stage slots, with a clear count per mode and prev/next paging. Awake builds the
 * popup and all slots once and starts on type A. SetWindowData stores the game-state callback,
 * writes the clear texts, binds each slot to its stage ID and type, and sets the paging buttons. A
 * slot click opens the popup for that stage under the current page's type. Escape closes the popup
 * first, or else hides the whole window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Common.GameData;
using Common.Define;

using Framework.Core;
using Framework.Manager.Window;
using Framework.Manager.Sound;
using Framework.Manager.GameData;
using Framework.Manager.Resource;
using Framework.Manager.Localization;

/// <summary>
/// <see cref="UIWindow_Challenge"/>
/// </summary>
public class UIWindow_Challenge : WindowBase
{
    #region Define    
    #endregion


    #region Member

    [SerializeField] private Text StarText = null;
    [SerializeField] private Button PrevButton = null;
    [SerializeField] private Button NextButton = null;
    [SerializeField] private Transform WholeChallengePanel = null;
    [SerializeField] private Text[] ChallengeClearTexts = new Text[Convert.ToInt32(GDE_ChallengeType.MAX)];
    [SerializeField] private Transform[] ChallengeContainers = new Transform[DefineLib.TOTAL_CHALLENGE_MODE_COUNT];

    /// <summary>
    /// Overwritten in AttachComponent with the popup created under this window's transform.
    /// </summary>
    private UIComponent_ChallengePopup challengePopupWindow = new UIComponent_ChallengePopup();
    /// <summary>
    /// Keys run from 1 to TOTAL_CHALLENGE_MODE_COUNT, one per page, and each list holds that page's
    /// slots in stage order. It is filled once, in Awake.
    /// </summary>
    private Dictionary<int /*key : ScreenID*/, List<UIComponent_ChallengeSlot>> stageSlotDictionary = new Dictionary<int, List<UIComponent_ChallengeSlot>>();
    private EventHandlerGameState OnGameState;
    /// <summary>
    /// Current page expressed as a challenge type; its int value is compared with the screen ID
    /// key, and Prev/Next step it by one.
    /// </summary>
    private GDE_ChallengeType currentChallengeType;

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
        // When the popup is showing, escape plays its hide animation and deactivates it at the
        // end; the window itself is hidden only when no popup is active.
        if(challengePopupWindow.gameObject.activeInHierarchy)
        {
            challengePopupWindow.HidePopupWindow(delegate()
            {
                challengePopupWindow.gameObject.SetActive(false);
            });
        }
        else
        {
            TInstance<GameUI>.Get().GameUI_HideChallenge();
        }
    }

    private void Awake()
    {
        // Awake runs once per component, so slots and the popup are built a single time and later
        // SetWindowData calls only rebind them.
        AttachComponent();

        // Paging starts on type A, which matches screen ID 1 and the panel's first page.
        currentChallengeType = GDE_ChallengeType.A;
    }

    #endregion


    #region Function

    public void SetWindowData(EventHandlerGameState onGameState)
    {
        OnGameState = onGameState;

        SetupComponent();
    }

    #endregion


    /// <summary> UI 셋팅 </summary>
	private void SetupComponent()
    {
        // After the star count, one "cleared/total" text is written per challenge type, with text
        // index i holding type i+1; for example, index 0 shows A's success count over
        // TOTAL_CHALLENGE_STAGE_COUNT.
        StarText.text = TInstance<UserInfo>.Get().Star.ToString();

        // Init ClearTexts
        for(int i = 0; i < ChallengeClearTexts.Length; ++i)
        {
            // Get ChallengType
            GDE_ChallengeType challengeType = (GDE_ChallengeType)(i + 1);

            // Get Count
            int summaryCount = TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(challengeType);

            // Set Text
            ChallengeClearTexts[i].text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH", new string[]{ summaryCount.ToString(), DefineLib.TOTAL_CHALLENGE_STAGE_COUNT.ToString() });
        }

        // Slot
        SetStageSlot();

        // Button State
        SetButtonState();
    }
    /// <summary> Show <see cref="UIComponent_ChallengePopup"/> </summary>
    /// <param name="stageID"> Selected StageID </param>
    private void ShowChallengePopupWindow(int stageID)
    {
        // Set Data
        challengePopupWindow.SetData(stageID, currentChallengeType, OnGameState);

        // Show
        challengePopupWindow.ShowPopupWindow();
    }
    /// <summary> Slot </summary>
    private void SetStageSlot()
    {
        // Walks screen IDs 1 to the dictionary count. Slot j on a page gets stage ID j+1, that
        // page's challenge type and ShowChallengePopupWindow as its click handler. The popup is
        // then filled with the clicked stage ID and the current page's type.
        for(int i = 0, count = stageSlotDictionary.Count; i < count; ++i)
        {
            // Get ScreenID, ChallengeType
            int screenID = (i + 1);

            // Contains, Dictionary에서 <code>key</code>(=ScreenID)가 <code>screenID</code>(=i+1)인경우 실행한다.
            if(stageSlotDictionary.ContainsKey(screenID))
            {
                // Loop
                for(int j = 0, slotTotalCount = stageSlotDictionary[screenID].Count; j < slotTotalCount; ++j)
                {
                    // 1 ~
                    int stageID = j + 1;

                    // Get Type
                    GDE_ChallengeType challengeType = ConvertKeyToChallengeType(screenID);

                    // Set
                    stageSlotDictionary[screenID][j].SetData(stageID, challengeType, new EventHandlerParam_Int(ShowChallengePopupWindow));
                }
            }
        }
    }

    /// <summary> Button State </summary>
    private void SetButtonState()
    {
        // Only the page whose screen ID equals the current type's int value sets the buttons: prev
        // is enabled unless it is the first page, and next unless it is the last.
        for(int i = 0, count = stageSlotDictionary.Count; i < count; ++i)
        {
            // Get ScreenID, ChallengeType
            int screenID = (i + 1);

            // 현재 Challenge Type이면...
            if(screenID == (int)currentChallengeType)
            {
                // prev / next button interactable
                bool prevButtonState = (i - 1) >= 0;
                // With three pages and the current type C (screen ID 3, i = 2), next is disabled
                // because 3 is not below the count of 3.
                bool nextButtonState = (i + 1) < count;

                PrevButton.interactable = prevButtonState;
                NextButton.interactable = nextButtonState;
            }
        }
    }

    #region ETC

    /// <summary> stageSlotDictionary의 Key인 ScreenID를 ChallengeType으로 변환한다. </summary>
    private GDE_ChallengeType ConvertKeyToChallengeType(int key)
    {
        // Screen IDs 1, 2 and 3 map to A, B and C; any other key gives NONE.
        switch(key)
        {
            case 1:    return GDE_ChallengeType.A;
            case 2:  return GDE_ChallengeType.B;
            case 3:  return GDE_ChallengeType.C;
        }

        return GDE_ChallengeType.NONE;
    }

    #endregion ETC

    #region UI Callback Function

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_Back()
    {
        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");
        TInstance<GameUI>.Get().GameUI_HideChallenge();
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_Prev()
    {
        // Moves to the previous type, then locks both buttons while the panel slides right by one
        // screen width over half a second, so no second move starts mid-slide. The tween's
        // completion reruns SetButtonState for the new page.
        currentChallengeType = currentChallengeType - 1;

        // Button off
        PrevButton.interactable = false;
        NextButton.interactable = false;

        // Move
        WholeChallengePanel.DOLocalMoveX(WholeChallengePanel.localPosition.x + Define.SCREEN_WIDTH, 0.5f).SetEase(Ease.Linear).OnComplete(delegate()
        {
            // Button
            SetButtonState();
        });
    }

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_Next()
    {
        // Moves to the next type and locks both buttons while the panel slides left by one screen
        // width. The buttons are re-enabled from the new page when the tween completes.
        currentChallengeType = currentChallengeType + 1;

        // Button off
        PrevButton.interactable = false;
        NextButton.interactable = false;

        // Move
        WholeChallengePanel.DOLocalMoveX(WholeChallengePanel.localPosition.x - Define.SCREEN_WIDTH, 0.5f).SetEase(Ease.Linear).OnComplete(delegate()
        {
            // Button
            SetButtonState();
        });
    }

    #endregion UI Callback Function

    #region UI Create Function

    /// <summary> 컴포넌트 붙히기 </summary>
    private void AttachComponent()
    {
        // Popup
        challengePopupWindow = UIComponent_ChallengePopup.CreateComponent(transform);

        // One buffer is reused for all modes: each mode's slots are created under that mode's
        // container, copied into a new list for the dictionary, and the buffer is then cleared for
        // the next mode.
        List<UIComponent_ChallengeSlot> slots = new List<UIComponent_ChallengeSlot>();

        for(int i = 0; i < DefineLib.TOTAL_CHALLENGE_MODE_COUNT; ++i)
        {
            for(int j = 0; j < DefineLib.TOTAL_CHALLENGE_STAGE_COUNT; ++j)
            {
                slots.Add(UIComponent_ChallengeSlot.CreateComponent(ChallengeContainers[i]));
            }

            // The copy keeps the stored list independent of the following Clear. Keys start at 1,
            // so container 0 becomes screen ID 1.
            stageSlotDictionary.Add(i + 1 /* 1~3 */, new List<UIComponent_ChallengeSlot>(slots));

            slots.Clear();
        }
    }

    #endregion UI Create Function
}
