/*
 * Shows one skin as a slot in a selection list and keeps its acquired and in-use state in
 * PlayerPrefs. SetData stores the skin id, the category and two callbacks, then setup re-checks
 * the unlock condition for non-Star skins and writes the result to that category's acquire flag.
 * Depending on that flag, the slot shows the acquired view, a price or a progress gauge. Clicking
 * an acquired slot equips it, running the release callback before marking itself and saving the id
 * under a per-category key. Clicking a locked slot passes SkinID to the popup callback, and
 * OnSkinPurchaseCompleted later switches the slot to the acquired, equipped look.
 */
using System;
using Common.Define;
using Common.GameData;
using Framework.Core;
using Framework.Manager.GameData;
using Framework.Manager.Resource;
using Framework.Manager.Sound;
using UnityEngine;
using UnityEngine.UI;

public class UIComponent_SkinSlot : MonoBehaviour
{
    #region AttributeVariables
    [SerializeField] private Image BGImage = null;
    [SerializeField] private Image SkinImage = null;
    [SerializeField] private Image SkinBGImage = null;
    /// <summary>
    /// Marks the equipped skin. SelectUseSkinSlot releases all slots before marking its own, so
    /// only one slot should show it.
    /// </summary>
    [SerializeField] private GameObject InUseSkin = null;

    [SerializeField] private GameObject AcquireContainer = null;

    [SerializeField] private GameObject GageBarContainer = null;
    [SerializeField] private Image GageBarFill = null;

    [SerializeField] private GameObject PurchaseContainer = null;
    [SerializeField] private Text PriceText = null;
    #endregion

    #region BaseVariables
    public int SkinID { get; private set; }
    public GDE_SkinCategory SkinCategory { get; private set; }

    /// <summary>
    /// Both callbacks come from SetData. They are invoked null-safely or checked before use.
    /// </summary>
    private EventHandlerParam_Empty OnReleaseAllSkinSlot;
    private EventHandlerParam_Int OnShowSkinPopupWindow;
    #endregion

    #region BaseMethods
    /// <summary>
    /// Hides only the marker and leaves the stored in-use id unchanged.
    /// </summary>
    public void ReleaseSelectedSkinSlot()
    {
        InUseSkin.SetActive(false);
    }

    public void SetData(int skinID, GDE_SkinCategory skinCategory, EventHandlerParam_Int onShowSkinPopupWindow, EventHandlerParam_Empty onReleaseAllSkinSlot)
    {
        SkinID = skinID;
        SkinCategory = skinCategory;

        OnShowSkinPopupWindow = onShowSkinPopupWindow;
        OnReleaseAllSkinSlot = onReleaseAllSkinSlot;

        SetupComponent();
    }

    /// <summary>
    /// Runs after this slot's skin is bought: it equips the skin and swaps to the acquired sprites.
    /// GageBarContainer is left alone because Star-priced slots never show it.
    /// </summary>
    public void OnSkinPurchaseCompleted()
    {
        SelectUseSkinSlot();

        AcquireContainer.SetActive(true);
        PurchaseContainer.SetActive(false);

        BGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetBackGround(true));
        SkinBGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetSkinBackGround(true));
    }

    /// <summary>
    /// Clears the three state containers before the category method turns one on. InUseSkin follows
    /// the stored in-use id, not the acquired flag.
    /// </summary>
    private void SetupComponent()
    {
        InUseSkin.SetActive(IsInUseSkin());
        AcquireContainer.SetActive(false);
        GageBarContainer.SetActive(false);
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
    /// The release callback runs before this slot's marker is set, so a handler that clears markers
    /// on every slot cannot undo it. GetInUseSkinID reads the saved id back.
    /// </summary>
    private void SelectUseSkinSlot()
    {
        OnReleaseAllSkinSlot?.Invoke();
        InUseSkin.SetActive(true);

        switch (SkinCategory)
        {
            case GDE_SkinCategory.SpaceShip:
                PlayerPrefs.SetInt("InUseSpaceShipID", SkinID);
                break;
            case GDE_SkinCategory.LaserBeam:
                PlayerPrefs.SetInt("InUseLaserBeamID", SkinID);
                break;
            case GDE_SkinCategory.Interceptor:
                PlayerPrefs.SetInt("InUseInterceptorID", SkinID);
                break;
        }
    }

    private void SetSpaceShipComponent()
    {
        GDS_SpaceShip spaceShip = GameDBMgr.Data.FindSpaceShip(SkinID);

        if (spaceShip != null)
        {
            // Non-Star flags are recomputed and overwritten on every setup, so they follow current
            // progress. Example: a Score target of 5000 with a stored Score of 3200 writes 0 and
            // shows the gauge at 0.64. Star flags are only read here and are written by a
            // purchase.
            if (spaceShip.RewardType != GDE_RewardType.Star)
            {
                PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_SPACE_SHIP_ACQUIRE_LIST[SkinID], Convert.ToInt32(CanAcquireSkin(spaceShip.RewardType, spaceShip.Param)));
            }

            // A key that was never written reads as 0, which means not acquired.
            bool isAcquire = Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_SPACE_SHIP_ACQUIRE_LIST[SkinID]));

            if (isAcquire)
            {
                AcquireContainer.SetActive(true);
            }
            else
            {
                if (spaceShip.RewardType == GDE_RewardType.Star)
                {
                    PurchaseContainer.SetActive(true);
                    PriceText.text = spaceShip.Param.ToString();
                }
                else
                {
                    GageBarContainer.SetActive(true);
                    GageBarFill.fillAmount = GetGageFillAmount(spaceShip.RewardType, spaceShip.Param);
                }
            }

            // Both background sprites depend on the acquired state; the skin sprite comes from the
            // record's ImagePath.
            BGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetBackGround(isAcquire));
            SkinImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.SPACESHIP_SPRITE, spaceShip.ImagePath);
            SkinBGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetSkinBackGround(isAcquire));
        }
    }

    /// <summary>
    /// Same flow as the spaceship slot, using the laser beam key array and sprite group.
    /// </summary>
    private void SetLaserBeamComponent()
    {
        GDS_LaserBeam laserBeam = GameDBMgr.Data.FindLaserBeam(SkinID);

        if (laserBeam != null)
        {
            if (laserBeam.RewardType != GDE_RewardType.Star)
            {
                PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_LASER_BEAM_ACQUIRE_LIST[SkinID], Convert.ToInt32(CanAcquireSkin(laserBeam.RewardType, laserBeam.Param)));
            }

            bool isAcquire = Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_LASER_BEAM_ACQUIRE_LIST[SkinID]));

            if (isAcquire)
            {
                AcquireContainer.SetActive(true);
            }
            else
            {
                if (laserBeam.RewardType == GDE_RewardType.Star)
                {
                    PurchaseContainer.SetActive(true);
                    PriceText.text = laserBeam.Param.ToString();
                }
                else
                {
                    GageBarContainer.SetActive(true);
                    GageBarFill.fillAmount = GetGageFillAmount(laserBeam.RewardType, laserBeam.Param);
                }
            }

            BGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetBackGround(isAcquire));
            SkinImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.LASERBEAM_SPRITE, laserBeam.ImagePath);
            SkinBGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetSkinBackGround(isAcquire));
        }
    }

    /// <summary>
    /// Same flow as the spaceship slot, using the interceptor key array and sprite group.
    /// </summary>
    private void SetInterceptorComponent()
    {
        GDS_Interceptor interceptor = GameDBMgr.Data.FindInterceptor(SkinID);

        if (interceptor != null)
        {
            if (interceptor.RewardType != GDE_RewardType.Star)
            {
                PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_INTERCEPTOR_ACQUIRE_LIST[SkinID], Convert.ToInt32(CanAcquireSkin(interceptor.RewardType, interceptor.Param)));
            }

            bool isAcquire = Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_INTERCEPTOR_ACQUIRE_LIST[SkinID]));

            if (isAcquire)
            {
                AcquireContainer.SetActive(true);
            }
            else
            {
                if (interceptor.RewardType == GDE_RewardType.Star)
                {
                    PurchaseContainer.SetActive(true);
                    PriceText.text = interceptor.Param.ToString();
                }
                else
                {
                    GageBarContainer.SetActive(true);
                    GageBarFill.fillAmount = GetGageFillAmount(interceptor.RewardType, interceptor.Param);
                }
            }

            BGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetBackGround(isAcquire));
            SkinImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.INTERCEPTOR_SPRITE, interceptor.ImagePath);
            SkinBGImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetSkinBackGround(isAcquire));
        }
    }

    /// <summary>
    /// With no stored choice, PlayerPrefs.GetInt returns 0, so the slot whose SkinID is 0 counts as
    /// in use.
    /// </summary>
    private bool IsInUseSkin()
    {
        if (SkinID == GetInUseSkinID())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only reads the stored flag and does not re-evaluate conditions, so it reflects the last
    /// setup or purchase. Unhandled categories return false.
    /// </summary>
    private bool IsAcquireSkin()
    {
        switch (SkinCategory)
        {
            case GDE_SkinCategory.SpaceShip:
                return Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_SPACE_SHIP_ACQUIRE_LIST[SkinID]));
            case GDE_SkinCategory.LaserBeam:
                return Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_LASER_BEAM_ACQUIRE_LIST[SkinID]));
            case GDE_SkinCategory.Interceptor:
                return Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_INTERCEPTOR_ACQUIRE_LIST[SkinID]));
        }

        return false;
    }

    /// <summary>
    /// Whether the unlock condition is met; the caller stores the result. Default looks are always
    /// unlocked; Star and unknown types return false here.
    /// </summary>
    private bool CanAcquireSkin(GDE_RewardType rewardType, int param)
    {
        switch (rewardType)
        {
            case GDE_RewardType.Default:
                return true;
            case GDE_RewardType.Day:
                // An unwritten counter reads as 0, so any positive target stays unmet until the
                // counter is saved.
                return PlayerPrefs.GetInt("Day") >= param;
            case GDE_RewardType.Play:
                return PlayerPrefs.GetInt("Play") >= param;
            case GDE_RewardType.Score:
                return PlayerPrefs.GetInt("Score") >= param;
            case GDE_RewardType.ChallengeA:
                return TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.A) >= param;
            case GDE_RewardType.ChallengeB:
                return TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.B) >= param;
            case GDE_RewardType.ChallengeC:
                return TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.C) >= param;
        }

        return false;
    }

    /// <summary>
    /// Each category has its own key, so equipping a laser beam does not change the equipped
    /// spaceship. Unhandled categories return DefineLib.ZERO.
    /// </summary>
    private int GetInUseSkinID()
    {
        switch (SkinCategory)
        {
            case GDE_SkinCategory.SpaceShip:
                return PlayerPrefs.GetInt("InUseSpaceShipID");
            case GDE_SkinCategory.LaserBeam:
                return PlayerPrefs.GetInt("InUseLaserBeamID");
            case GDE_SkinCategory.Interceptor:
                return PlayerPrefs.GetInt("InUseInterceptorID");
        }

        return DefineLib.ZERO;
    }

    /// <summary>
    /// These names are keys in the UI sprite group; locked slots use the "_None" variants.
    /// </summary>
    private string GetBackGround(bool isAcquire)
    {
        return isAcquire ? "UI_Img_SkinSlot_BG" : "UI_Img_SkinSlot_BG_None";
    }

    private string GetSkinBackGround(bool isAcquire)
    {
        return isAcquire ? "UI_Img_SkinSlot_SkinBG" : "UI_Img_SkinSlot_SkinBG_None";
    }

    /// <summary>
    /// Uses the same progress sources as CanAcquireSkin, and Default, Star and other types leave
    /// progress at 0. Example: a Day target of 7 with 7 days stored gives 1.0. When Param equals
    /// DefineLib.ZERO, that constant is returned and no division is done.
    /// </summary>
    private float GetGageFillAmount(GDE_RewardType rewardType, int param)
    {
        int playerPrefsValue = 0;

        switch (rewardType)
        {
            case GDE_RewardType.Day:
                playerPrefsValue = PlayerPrefs.GetInt("Day");
                break;
            case GDE_RewardType.Play:
                playerPrefsValue = PlayerPrefs.GetInt("Play");
                break;
            case GDE_RewardType.Score:
                playerPrefsValue = PlayerPrefs.GetInt("Score");
                break;
            case GDE_RewardType.ChallengeA:
                playerPrefsValue = TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.A);
                break;
            case GDE_RewardType.ChallengeB:
                playerPrefsValue = TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.B);
                break;
            case GDE_RewardType.ChallengeC:
                playerPrefsValue = TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(GDE_ChallengeType.C);
                break;
        }

        return param != DefineLib.ZERO ? (float)playerPrefsValue / param : DefineLib.ZERO;
    }
    #endregion

    #region Event Methods
    /// <summary>
    /// An acquired slot equips at once with a select sound. A locked slot opens the popup through
    /// the callback with a popup sound, and does nothing if no callback was given.
    /// </summary>
    public void OnBtnClick_SkinSlot()
    {
        if (IsAcquireSkin())
        {
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SKIN_SELECT");
            SelectUseSkinSlot();
        }
        else if (OnShowSkinPopupWindow != null)
        {
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "POPUP_WINDOW");
            OnShowSkinPopupWindow(SkinID);
        }
    }
    #endregion

    /// <summary>
    /// Unlike the popup, the slot stays active after creation and keeps the prefab's RectTransform
    /// offsets. Local values are reset because SetParent keeps the world position. SetData must run
    /// before the slot shows skin content.
    /// </summary>
    public static UIComponent_SkinSlot CreateComponent(Transform parent)
    {
        GameObject go_skinSlot = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.UI_COMPONENT, "UIComponent_SkinSlot");

        GameObject instance = Instantiate(go_skinSlot);
        instance.transform.SetParent(parent);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;

        return instance.GetComponent<UIComponent_SkinSlot>();
    }
}
