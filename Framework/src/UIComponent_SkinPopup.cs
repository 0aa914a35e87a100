/*
 * Shows a popup that explains how to unlock one skin from the spaceship, laser beam or interceptor
 * category, and lets the player buy skins that are priced in stars. SetData stores the skin id,
 * the category and a completion callback, then rebuilds the view from the game database record.
 * Star-priced skins get a price and a purchase button, and every other reward type gets a progress
 * gauge measured against its target. CreateComponent makes the popup hidden, ShowPopupWindow and
 * HidePopupWindow run short scale tweens, and hiding ends in a callback that deactivates the
 * object. A purchase with enough stars writes the acquire flag to PlayerPrefs, deducts stars from
 * UserInfo and reports the skin id; with too few stars the popup reopens on the not-enough-stars
 * panel.
 */
using System;
using Common.Define;
using Common.GameData;
using DG.Tweening;
using Framework.Core;
using Framework.Manager.GameData;
using Framework.Manager.Localization;
using Framework.Manager.Resource;
using Framework.Manager.Sound;
using UnityEngine;
using UnityEngine.UI;

public class UIComponent_SkinPopup : MonoBehaviour
{
    #region AttributeVariables
    /// <summary>
    /// SkinPanel and NotStarPanel are alternative views. SetupComponent shows the skin panel, and
    /// only a failed purchase switches to the not-enough-stars panel.
    /// </summary>
    [SerializeField] private GameObject SkinPanel = null;
    [SerializeField] private GameObject NotStarPanel = null;

    [SerializeField] private Image SkinImage = null;
    [SerializeField] private Text ConditionText = null;

    /// <summary>
    /// When a record is found, exactly one of ConfirmContainer and PurchaseContainer is active
    /// after setup: purchase for Star skins, confirm with a gauge for every other reward type. If
    /// the lookup returns null, both stay hidden.
    /// </summary>
    [SerializeField] private GameObject ConfirmContainer = null;

    [SerializeField] private GameObject PurchaseContainer = null;
    [SerializeField] private Text PriceText = null;

    [SerializeField] private Text GageBarText = null;
    [SerializeField] private Image GageBarFill = null;
    #endregion

    #region BaseVariables
    public int SkinID { get; private set; }
    public GDE_SkinCategory SkinCategory { get; private set; }
    /// <summary>
    /// Called with SkinID after a paid purchase. It is invoked with ?.Invoke, so it may be null.
    /// </summary>
    public EventHandlerParam_Int OnSkinPurchaseCompleted { get; private set; }
    #endregion

    #region BaseMethods
    /// <summary>
    /// Activates the object first so the bounce can be seen. The tween goes from the current scale
    /// up to 1.1 and back to 1 over 0.2 s, and DOTween plays a new sequence automatically by
    /// default.
    /// </summary>
    public void ShowPopupWindow()
    {
        gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1.1f, 0.1f));
        sequence.Append(transform.DOScale(1f, 0.1f));
    }

    /// <summary>
    /// Grows to 1.1, then shrinks to 0.9 over 0.2 s, and only then runs callback. The method
    /// returns at once, so code after a call runs while the popup is still animating.
    /// </summary>
    public void HidePopupWindow(TweenCallback callback)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1.1f, 0.1f));
        sequence.Append(transform.DOScale(0.9f, 0.1f));
        sequence.AppendCallback(callback);
    }

    /// <summary>
    /// Stores the values before SetupComponent because setup, GetParam and GetSkinName read them
    /// from the properties. It does not show the popup; call ShowPopupWindow for that.
    /// </summary>
    public void SetData(int skinID, GDE_SkinCategory skinCategory, EventHandlerParam_Int onSkinPurchaseCompleted)
    {
        SkinID = skinID;
        SkinCategory = skinCategory;
        OnSkinPurchaseCompleted = onSkinPurchaseCompleted;

        SetupComponent();
    }

    /// <summary>
    /// Resets every panel and container first, so a reused popup, or one reopened after a failed
    /// purchase, does not keep an earlier skin's state. A category other than the three handled
    /// ones leaves both containers hidden.
    /// </summary>
    private void SetupComponent()
    {
        SkinPanel.SetActive(true);
        NotStarPanel.SetActive(false);

        ConfirmContainer.SetActive(false);
        PurchaseContainer.SetActive(false);

        switch (SkinCategory)
        {
            case GDE_SkinCategory.SpaceShip:
                SetSpaceShipComponent();
                break;
            case GDE_SkinCategory.LaserBeam:
                SetLaserBeamComponent();
                break;
            case GDE_SkinCategory.Interceptor:
                SetInterceptorComponent();
                break;
        }
    }

    /// <summary>
    /// Each of the three Set*Component methods looks up the record by SkinID, fills in the
    /// condition text and sprite, then picks purchase or gauge by RewardType.
    /// </summary>
    private void SetSpaceShipComponent()
    {
        GDS_SpaceShip spaceShip = GameDBMgr.Data.FindSpaceShip(SkinID);

        if (spaceShip != null)
        {
            ConditionText.text = GetConditionText(spaceShip.RewardType, spaceShip.Param);
            SkinImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.SPACESHIP_SPRITE, spaceShip.ImagePath);

            if (spaceShip.RewardType == GDE_RewardType.Star)
            {
                PurchaseContainer.SetActive(true);
                PriceText.text = spaceShip.Param.ToString();
            }
            else
            {
                ConfirmContainer.SetActive(true);

                // Example: a Play reward with Param 10 and a stored Play count of 3 gives
                // fillAmount 3/10 = 0.3 and gauge text built from "3" and "10". The float cast
                // avoids integer division, and progress beyond Param gives a ratio above 1.
                int playerPrefsValue = ConvertRewardTypeToPlayerPrefsValue(spaceShip.RewardType);
                // When Param equals DefineLib.ZERO, the fill takes that constant and no division
                // is done.
                GageBarFill.fillAmount = spaceShip.Param != DefineLib.ZERO ? (float)playerPrefsValue / spaceShip.Param : DefineLib.ZERO;
                GageBarText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH", playerPrefsValue.ToString(), spaceShip.Param.ToString());
            }
        }
    }

    private void SetLaserBeamComponent()
    {
        GDS_LaserBeam laserBeam = GameDBMgr.Data.FindLaserBeam(SkinID);

        if (laserBeam != null)
        {
            ConditionText.text = GetConditionText(laserBeam.RewardType, laserBeam.Param);
            SkinImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.LASERBEAM_SPRITE, laserBeam.ImagePath);

            if (laserBeam.RewardType == GDE_RewardType.Star)
            {
                PurchaseContainer.SetActive(true);
                PriceText.text = laserBeam.Param.ToString();
            }
            else
            {
                ConfirmContainer.SetActive(true);

                int playerPrefsValue = ConvertRewardTypeToPlayerPrefsValue(laserBeam.RewardType);
                GageBarFill.fillAmount = laserBeam.Param != DefineLib.ZERO ? (float)playerPrefsValue / laserBeam.Param : DefineLib.ZERO;
                GageBarText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH", playerPrefsValue.ToString(), laserBeam.Param.ToString());
            }
        }
    }

    private void SetInterceptorComponent()
    {
        GDS_Interceptor interceptor = GameDBMgr.Data.FindInterceptor(SkinID);

        if (interceptor != null)
        {
            ConditionText.text = GetConditionText(interceptor.RewardType, interceptor.Param);
            SkinImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.INTERCEPTOR_SPRITE, interceptor.ImagePath);

            if (interceptor.RewardType == GDE_RewardType.Star)
            {
                PurchaseContainer.SetActive(true);
                PriceText.text = interceptor.Param.ToString();
            }
            else
            {
                ConfirmContainer.SetActive(true);

                int playerPrefsValue = ConvertRewardTypeToPlayerPrefsValue(interceptor.RewardType);
                GageBarFill.fillAmount = interceptor.Param != DefineLib.ZERO ? (float)playerPrefsValue / interceptor.Param : DefineLib.ZERO;
                GageBarText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH", playerPrefsValue.ToString(), interceptor.Param.ToString());
            }
        }
    }

    /// <summary>
    /// Returns the player's current progress for a reward type. Day, Play and Score come from
    /// PlayerPrefs, which return 0 for an unwritten key, and the challenge types come from
    /// UserInfo's success count. Default, Star and unknown types return DefineLib.ZERO.
    /// </summary>
    private int ConvertRewardTypeToPlayerPrefsValue(GDE_RewardType rewardType)
    {
        switch (rewardType)
        {
            case GDE_RewardType.Day:
                return PlayerPrefs.GetInt("Day");
            case GDE_RewardType.Play:
                return PlayerPrefs.GetInt("Play");
            case GDE_RewardType.Score:
                return PlayerPrefs.GetInt("Score");
            case GDE_RewardType.ChallengeA:
                return TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.A);
            case GDE_RewardType.ChallengeB:
                return TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.B);
            case GDE_RewardType.ChallengeC:
                return TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.C);
        }

        return DefineLib.ZERO;
    }

    /// <summary>
    /// Progress types pass their numeric target as the format argument. Star passes the localized
    /// category name instead, because the price is shown separately in PriceText. Unhandled types
    /// yield an empty string.
    /// </summary>
    private string GetConditionText(GDE_RewardType rewardType, int param)
    {
        switch (rewardType)
        {
            case GDE_RewardType.Day:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_REWARD_TYPE_DAY", param.ToString());
            case GDE_RewardType.Play:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_REWARD_TYPE_PLAY", param.ToString());
            case GDE_RewardType.Score:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_REWARD_TYPE_SCORE", param.ToString());
            case GDE_RewardType.ChallengeA:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_REWARD_TYPE_CHALLENGE_A", param.ToString());
            case GDE_RewardType.ChallengeB:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_REWARD_TYPE_CHALLENGE_B", param.ToString());
            case GDE_RewardType.ChallengeC:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_REWARD_TYPE_CHALLENGE_C", param.ToString());
            case GDE_RewardType.Star:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_REWARD_TYPE_STAR", GetSkinName());
        }

        return string.Empty;
    }

    /// <summary>
    /// Re-reads the price from the database at purchase time instead of using a cached value.
    /// Returns 0 for an unhandled category or a missing record.
    /// </summary>
    private int GetParam()
    {
        switch (SkinCategory)
        {
            case GDE_SkinCategory.SpaceShip:
                GDS_SpaceShip spaceShip = GameDBMgr.Data.FindSpaceShip(SkinID);
                if (spaceShip != null)
                {
                    return spaceShip.Param;
                }
                break;
            case GDE_SkinCategory.LaserBeam:
                GDS_LaserBeam laserBeam = GameDBMgr.Data.FindLaserBeam(SkinID);
                if (laserBeam != null)
                {
                    return laserBeam.Param;
                }
                break;
            case GDE_SkinCategory.Interceptor:
                GDS_Interceptor interceptor = GameDBMgr.Data.FindInterceptor(SkinID);
                if (interceptor != null)
                {
                    return interceptor.Param;
                }
                break;
        }

        return 0;
    }

    private string GetSkinName()
    {
        switch (SkinCategory)
        {
            case GDE_SkinCategory.SpaceShip:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SPACESHIP");
            case GDE_SkinCategory.LaserBeam:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_LASERBEAM");
            case GDE_SkinCategory.Interceptor:
                return TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_INTERCEPTOR");
        }

        return string.Empty;
    }
    #endregion

    #region Event Methods
    /// <summary>
    /// Confirm and Cancel behave the same way: a click sound, then the hide tween ending in
    /// deactivation.
    /// </summary>
    public void OnBtnClick_Confirm()
    {
        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "POPUP_BUTTON_02");

        HidePopupWindow(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void OnBtnClick_Cancel()
    {
        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "POPUP_BUTTON_02");

        HidePopupWindow(() =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Example: with 120 stars and a price of 100, the acquire flag is written, 20 stars remain and
    /// OnSkinPurchaseCompleted receives SkinID.
    /// </summary>
    public void OnBtnClick_Purchase()
    {
        int param = GetParam();

        if (TInstance<UserInfo>.Get().Star >= param)
        {
            switch (SkinCategory)
            {
                case GDE_SkinCategory.SpaceShip:
                    // The key arrays are indexed by SkinID, so SkinID must be a valid index for
                    // its category. Convert.ToInt32(true) stores 1.
                    PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_SPACE_SHIP_ACQUIRE_LIST[SkinID], Convert.ToInt32(true));
                    break;
                case GDE_SkinCategory.LaserBeam:
                    PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_LASER_BEAM_ACQUIRE_LIST[SkinID], Convert.ToInt32(true));
                    break;
                case GDE_SkinCategory.Interceptor:
                    PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_INTERCEPTOR_ACQUIRE_LIST[SkinID], Convert.ToInt32(true));
                    break;
            }

            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "POPUP_BUTTON_01");

            HidePopupWindow(() =>
            {
                gameObject.SetActive(false);
            });

            // These lines run immediately after the hide tween starts, not after it ends, because
            // HidePopupWindow does not wait.
            TInstance<UserInfo>.Get().Star -= param;
            OnSkinPurchaseCompleted?.Invoke(SkinID);
        }
        else
        {
            // After the hide tween the object is deactivated and the panels are swapped.
            // ShowPopupWindow then reactivates it with the bounce, so the same popup reopens
            // showing the notice.
            HidePopupWindow(() =>
            {
                gameObject.SetActive(false);
                NotStarPanel.SetActive(true);
                SkinPanel.SetActive(false);

                ShowPopupWindow();
            });
        }
    }
    #endregion

    /// <summary>
    /// SetParent keeps the world position by default, so local scale, position and rotation are
    /// reset afterwards. The instance starts inactive, and zero offsets make the RectTransform
    /// match its anchor area inside parent.
    /// </summary>
    public static UIComponent_SkinPopup CreateComponent(Transform parent)
    {
        GameObject go_skinPopup = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.UI_COMPONENT, "UIComponent_SkinPopup");

        GameObject instance = Instantiate(go_skinPopup);
        instance.transform.SetParent(parent);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.SetActive(false);

        RectTransform rt = instance.GetComponent<RectTransform>();
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;

        return instance.GetComponent<UIComponent_SkinPopup>();
    }
}
