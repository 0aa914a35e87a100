/*
 * Shows a challenge confirmation popup for one stage and challenge type, filling its title and
 * clear-condition text from localization and game data. SetData stores the stage, type and
 * game-state handler and refreshes both texts at once, so it must run before the buttons are used.
 * Start writes the choice into UserInfo, plays the hide animation and then switches the game state
 * to PLAY through the handler, while Cancel only animates out. Showing and hiding are short
 * DOTween scale punches, and the popup is deactivated only inside the hide callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Framework.Core;
using Framework.Manager.Resource;
using Framework.Manager.GameData;
using Framework.Manager.Sound;
using Framework.Manager.Localization;
using Common.GameData;

public class UIComponent_ChallengePopup : MonoBehaviour
{
    #region [MEMBER | PROPERTIES]

    [SerializeField]
    private Text TitleText;
    [SerializeField]
    private Text ConditionText;

    public int StageID { get; private set; } = default;
    public GDE_ChallengeType ChallengeType { get; private set; }
    public EventHandlerGameState OnGameState { get; private set; }

    #endregion


    #region [PUBLIC | METHOD]

    public void ShowPopupWindow()
    {
        gameObject.SetActive(true);

        // The popup scales up to 1.1 and then settles at 1.0, taking 0.1 s each, 0.2 s in all.
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(1.1f, 0.1f));
        seq.Append(transform.DOScale(1.0f, 0.1f));        
    }

    /// <summary>
    /// Overshoots to 1.1 and shrinks to 0.9, then runs callback after about 0.2 s. It never
    /// deactivates the popup itself, so callers do that inside the callback; the scale stays at 0.9
    /// until ShowPopupWindow tweens it back to 1.0.
    /// </summary>
    public void HidePopupWindow(TweenCallback callback)
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(1.1f, 0.1f));
        seq.Append(transform.DOScale(0.9f, 0.1f));
        seq.AppendCallback(callback);
    }

    #endregion


    #region [PUBLIC | METHOD]

    public void SetData(int stageID, GDE_ChallengeType challengeType, EventHandlerGameState onGameState)
    {
        StageID = stageID;
        ChallengeType = challengeType;
        OnGameState = onGameState;

        // Setup...
        SetupComponent();
    }

    private void SetupComponent()
    {
        // Title...
        TitleText.text = GetChallengeTitle();

        // Condition... 
        ConditionText.text = GetChallengeCondition();
    }

    private string GetChallengeTitle()
    {
        // Any challenge type other than A, B or C falls through to an empty title.
        switch(ChallengeType)
        {
            case GDE_ChallengeType.A:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_CHALLENGE_A");

            case GDE_ChallengeType.B:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_CHALLENGE_B");

            case GDE_ChallengeType.C:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_CHALLENGE_C");
        }
        return string.Empty;
    }

    private string GetChallengeCondition()
    {
        // The condition is the clear-type message with ClearParam as its argument; for example, a
        // COMBO challenge with ClearParam 10 passes "10". Missing data or any other clear type
        // gives an empty string.
        var gds_challengeMode = GameDBMgr.Data.FindChallengeMode(StageID, ChallengeType);
        if(gds_challengeMode != null)
        {
            switch (gds_challengeMode.ClearType)
            {
                case GDE_ClearType.COMBO:
                    return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_MESSAGE_CLEAR_TYPE_COMBO", gds_challengeMode.ClearParam.ToString());

                case GDE_ClearType.COMET:
                    return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_MESSAGE_CLEAR_TYPE_COMET", gds_challengeMode.ClearParam.ToString());

                case GDE_ClearType.ENDURE:
                    return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_MESSAGE_CLEAR_TYPE_ENDURE", gds_challengeMode.ClearParam.ToString());
            }
        }
        return string.Empty;
    }

    #endregion


    #region [PUBLIC | METHOD]

    public void OnBtnClick_Start()
    {
        // Without a handler (SetData never called, or called with null), the button does nothing,
        // not even the sound.
        if(OnGameState != null)
        {
            // 게임 데이터 설정...
            TInstance<UserInfo>.Get().ChallengeStage = StageID;
            TInstance<UserInfo>.Get().ChallengeType = ChallengeType;
            TInstance<UserInfo>.Get().GameMode = GDE_GameMode.CHALLENGE;

            // 사운드 재생...
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "POPUP_BUTTON_01");

            // UserInfo is updated right away, but the change to the PLAY state waits for the hide
            // animation's callback and runs after the popup is deactivated.
            HidePopupWindow(() => 
            {
                // 비활성화 설정...
                gameObject.SetActive(false);

                // 게임 상태 설정...
                OnGameState(GameFlow.StateID.PLAY);
            });
        }
    }

    public void OnBtnClick_Cancel()
    {
        // 사운드 재생...
        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "POPUP_BUTTON_02");

        // Cancel leaves UserInfo and the game state untouched.
        HidePopupWindow(() => 
        {
            // 비활성화 설정...
            gameObject.SetActive(false);
        });
    }

    #endregion


    #region [STATIC | PUBLIC | METHOD]

    public static UIComponent_ChallengePopup CreateComponent(Transform parent)
    {
        // 프리팹 불러오기...
        GameObject prefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.UI_COMPONENT, "UIComponent_ChallengePopup");

        // 인스턴스 생성...
        var clone = GameObject.Instantiate(prefab);
        clone.transform.SetParent(parent);
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localRotation = Quaternion.identity;
        clone.SetActive(false);

        // RectTransform 조정...
        RectTransform rectTransform = clone.GetComponent<RectTransform>();
        // Zero offsets put the rect's edges on its anchors, so with stretched anchors the popup
        // fills its parent.
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;

        // 스크립트 반환...
        return clone.GetComponent<UIComponent_ChallengePopup>();
    }

    #endregion
}
