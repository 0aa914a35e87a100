/*
 * Lists the skins of one category (space ship, laser beam or interceptor) in a fixed number of
 * slots, with the star balance and how many skins of that category are owned. Awake builds the
 * slots and a purchase popup once and hooks the category toggles. SetWindowData and a toggle
 * change refill every slot for the current category. A slot opens the popup through
 * ShowSkinPopupWindow, and a finished purchase refreshes the counts and the bought slot. Ownership
 * is read from PlayerPrefs integer flags.
 */
using Common.Define;
using Common.GameData;
using DG.Tweening;
using Framework.Core;
using Framework.Manager.Localization;
using Framework.Manager.Sound;
using Framework.Manager.Window;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWindow_SkinCollect : WindowBase
{
    [SerializeField]
    private Text StarText;
    [SerializeField]
    private Text AmountText;
    [SerializeField]
    private Transform SkinContainer;
    [SerializeField]
    private UIToggleGroup ToggleGroup;

    private GDE_SkinCategory currentSkinCategory;

    private List<UIComponent_SkinSlot> skinSlotList = new List<UIComponent_SkinSlot>();
    /// <summary>
    /// Replaced in Awake by the popup that AttachComponent creates under this window.
    /// </summary>
    private UIComponent_SkinPopup skinPopupWindow = new UIComponent_SkinPopup();

    public override void InitWindow(WinKey winKey, WindowMgr windowMgr)
    {
        base.InitWindow(winKey, windowMgr);
    }

    public override void EscapeWindow()
    {
        // While the popup is open, Escape closes only the popup; otherwise it closes the whole
        // window.
        if (skinPopupWindow.gameObject.activeInHierarchy == true)
        {
            skinPopupWindow.HidePopupWindow(
                () =>
                {
                    skinPopupWindow.gameObject.SetActive(false);
                }
            );
        }
        else
        {
            TInstance<GameUI>.Get().GameUI_HideSkinCollect();
        }
    }

    private void Awake()
    {
        // The slots exist only after this runs, so Awake must come before SetWindowData. The
        // category starts at SpaceShip and is kept between openings.
        AttachComponent();

        ToggleGroup.EventClickToggle = OnClickToggle;
        currentSkinCategory = GDE_SkinCategory.SpaceShip;
    }

    public void SetWindowData()
    {
        SetupComponent();
    }

    private void SetupComponent()
    {
        for (int i = 0; i < skinSlotList.Count; ++i)
        {
            // Skin IDs start at 1, so slot i shows skin i+1.
            int nSkinIndex = i + 1;
            // Each slot gets the popup opener and ReleaseAllSkinSlot as callbacks.
            skinSlotList[i].SetData(nSkinIndex, currentSkinCategory, ShowSkinPopupWindow, ReleaseAllSkinSlot);
        }

        StarText.text = TInstance<UserInfo>.Get().Star.ToString();
        AmountText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH",
                GetNumberSkinAcquired().ToString(), DefineLib.TOTAL_NUMBER_BY_SKIN_TYPE.ToString());
    }

    private void ReleaseAllSkinSlot()
    {
        for (int i = 0; i < skinSlotList.Count; ++i)
        {
            skinSlotList[i].ReleaseSelectedSkinSlot();
        }
    }

    #region Skin Event
    private void ShowSkinPopupWindow(int skinID)
    {
        skinPopupWindow.SetData(skinID, currentSkinCategory, OnSkinPurchaseCompleted);        
        skinPopupWindow.ShowPopupWindow();
    }

    private void OnSkinPurchaseCompleted(int skinID)
    {        
        StarText.text = TInstance<UserInfo>.Get().Star.ToString();
        AmountText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH",
                GetNumberSkinAcquired().ToString(), DefineLib.TOTAL_NUMBER_BY_SKIN_TYPE.ToString());
        // Maps the skin ID back to its slot, matching the i+1 used in SetupComponent; skin 3
        // updates slot 2.
        skinSlotList[skinID - 1].OnSkinPurchaseCompleted();    
    }
    #endregion
        
    private void OnClickToggle(int index, Toggle toggle)
    {
        if (ToggleGroup.IsSameToggle(index, toggle))
        {
            // Changing the category refills every slot with the same IDs under the new category.
            currentSkinCategory = ConvertToggleIndexToSkinCategory(index);
            // Assumes the slot count equals TOTAL_NUMBER_BY_SKIN_TYPE, as AttachComponent builds
            // it; the owned count is rewritten on each pass with the same value.
            for(int i = 0; i < DefineLib.TOTAL_NUMBER_BY_SKIN_TYPE; i++)
            {                
                skinSlotList[i].SetData(i + 1, currentSkinCategory, ShowSkinPopupWindow, ReleaseAllSkinSlot);
                AmountText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH",
                GetNumberSkinAcquired().ToString(), DefineLib.TOTAL_NUMBER_BY_SKIN_TYPE.ToString());
            }
        }        
    }

    /// <summary>
    /// Toggle order must be ship, laser, interceptor; any other index gives NONE, for which
    /// GetNumberSkinAcquired returns 0.
    /// </summary>
    private GDE_SkinCategory ConvertToggleIndexToSkinCategory(int index)
    {
        switch (index)
        {
            case 0:
                return GDE_SkinCategory.SpaceShip;
            case 1:
                return GDE_SkinCategory.LaserBeam;
            case 2:
                return GDE_SkinCategory.Interceptor;
            default:
                return GDE_SkinCategory.NONE;
        }
    }

    private int GetNumberSkinAcquired()
    {
        int nCount = 0;

        switch (currentSkinCategory)
        {
            case GDE_SkinCategory.SpaceShip:
                {
                    // Starts at index 1 to match the 1-based skin IDs, so element 0 is never
                    // counted. Any nonzero value means owned, and a missing key reads as 0.
                    for (int i = 1; i < Define.PLAYER_PREFS_KEY_SPACE_SHIP_ACQUIRE_LIST.Length; i++)
                    {
                        if (Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_SPACE_SHIP_ACQUIRE_LIST[i])))
                        {
                            nCount++;
                        }
                    }
                }
                break;
            case GDE_SkinCategory.LaserBeam:
                {
                    for (int i = 1; i < Define.PLAYER_PREFS_KEY_LASER_BEAM_ACQUIRE_LIST.Length; i++)
                    {
                        if (Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_LASER_BEAM_ACQUIRE_LIST[i])))
                        {
                            nCount++;
                        }
                    }
                }
                break;
            case GDE_SkinCategory.Interceptor:
                {
                    for (int i = 1; i < Define.PLAYER_PREFS_KEY_INTERCEPTOR_ACQUIRE_LIST.Length; i++)
                    {
                        if (Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_INTERCEPTOR_ACQUIRE_LIST[i])))
                        {
                            nCount++;                            
                        }
                    }
                }
                break;
            default:
                break;
        }

        return nCount;
    }

    #region ButtonEvent
    public void OnBtnClick_Back()
    {
        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");

        TInstance<GameUI>.Get().GameUI_HideSkinCollect();
    }
    #endregion

    #region AttachComponent
    private void AttachComponent()
    {
        // Builds one slot per skin of a category; the same slots are reused for every category.
        for (int i = 0; i < DefineLib.TOTAL_NUMBER_BY_SKIN_TYPE; i++)
        {
            skinSlotList.Add(UIComponent_SkinSlot.CreateComponent(SkinContainer));
        }
        skinPopupWindow = UIComponent_SkinPopup.CreateComponent(this.transform);
    }
    #endregion
}
