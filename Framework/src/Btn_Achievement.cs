/*
 * Button handler that opens the platform achievements screen through the AppMarketAuth singleton.
 */
using UnityEngine;
using DG.Tweening;
using Framework.Manager.Sound;
using Framework.Manager.Resource;
using Framework.Core.UI;
using Framework.Plugin;

public class Btn_Achievement : MonoBehaviour
{
    public void OnButtonEvent()
    {
        AppMarketAuth.Instance.ShowAchievementUI();
    }
}
