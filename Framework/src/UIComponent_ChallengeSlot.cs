/*
 * Renders one challenge stage slot with the stage number, a planet sprite and a completed mark,
 * and reports clicks through a handler. SetData stores the stage, challenge type and handler and
 * then rebuilds the view. Along the way it makes sure a PlayerPrefs clear flag exists for that
 * stage and type, writing 0 when it is absent. A click plays a sound and calls the handler with
 * StageID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Framework.Core;
using Framework.Manager.Resource;
using Framework.Manager.Sound;
using Common.GameData;

public class UIComponent_ChallengeSlot : MonoBehaviour
{
    #region [MEMBER | PROPERTIES]

    [SerializeField]
    private Text StageText;
    [SerializeField]
    private Image PlanetImage;
    [SerializeField]
    private GameObject Completed;

    public int StageID { get; private set; } = default;
    public GDE_ChallengeType ChallengeType { get; private set; }
    public EventHandlerParam_Int OnShowChallengePopup { get; private set; }

    #endregion


    #region [PUBLIC | METHOD]

    public void SetData(int stageID, GDE_ChallengeType challengeType, EventHandlerParam_Int onShowChallengePopup)
    {        
        StageID = stageID;
        ChallengeType = challengeType;
        OnShowChallengePopup = onShowChallengePopup;

        // Setup...
        SetupComponent();
    }

    /// <summary>
    /// The completed mark follows UserInfo's IsChallengeStageSuccess and not the PlayerPrefs flag
    /// touched here.
    /// </summary>
    private void SetupComponent()
    {
        switch(ChallengeType)
        {
            case GDE_ChallengeType.A:
                // StageID indexes the key list for this type, so it must lie within that array. An
                // existing flag is never overwritten; only a missing one is created, as 0
                // (Convert.ToInt32(false)).
                if (!PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[StageID]))
                {
                    PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[StageID], Convert.ToInt32(false));
                }
                break;

            case GDE_ChallengeType.B:
                if (!PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[StageID]))
                {
                    PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[StageID], Convert.ToInt32(false));
                }
                break;

            case GDE_ChallengeType.C:
                if (!PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[StageID]))
                {
                    PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[StageID], Convert.ToInt32(false));
                }
                break;
        }

        // Stage...
        StageText.text = StageID.ToString();

        // Planet Image...
        PlanetImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetPlanet());

        // Completed...
        Completed.SetActive(TInstance<UserInfo>.Get().IsChallengeStageSuccess(ChallengeType, StageID));
    }

    private string GetPlanet()
    {
        // The literal 0 is always put in front of the stage number: StageID 3 gives
        // UI_Img_Challenge_Planet_03, and StageID 12 gives UI_Img_Challenge_Planet_012.
        return string.Format("UI_Img_Challenge_Planet_0{0}", StageID);
    }

    public void OnBtnClick_StageSlot()
    {
        // Without a handler the click is ignored, including the sound.
        if(OnShowChallengePopup != null)
        {
            // 사운드 재생...
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "POPUP_WINDOW");

            // 팝업 보여주기...
            OnShowChallengePopup(StageID);
        }
    }

    #endregion


    #region [STATIC | PUBLIC | METHOD]

    public static UIComponent_ChallengeSlot CreateComponent(Transform parent)
    {
        // 프리팹 불러오기...
        GameObject prefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.UI_COMPONENT, "UIComponent_ChallengeSlot");

        // 인스턴스 생성...
        var clone = GameObject.Instantiate(prefab);
        // Unlike the popup factory, this neither deactivates the clone nor zeroes its
        // RectTransform offsets.
        clone.transform.SetParent(parent);
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localRotation = Quaternion.identity;

        // 스크립트 반환...
        return clone.GetComponent<UIComponent_ChallengeSlot>();
    }

    #endregion
}
