using UnityEngine;
using DG.Tweening;
using Framework.Manager.Sound;
using Framework.Manager.Scene;
using Framework.Manager.Resource;
using Framework.Manager.Pool;
using Framework.Core.UI;
using Framework.Manager.Ads;
using Framework.Plugin;

/// <summary>
/// Opens the achievement UI through AppMarketAuth.
/// </summary>
public class Btn_Achievement : MonoBehaviour
{
    public void OnButtonEvent()
    {
        AppMarketAuth.Instance.ShowAchievementUI();
    }
}
