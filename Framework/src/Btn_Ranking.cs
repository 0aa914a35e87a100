/*
 * Button handler that opens the platform leaderboard screen through the AppMarketAuth singleton.
 */
using UnityEngine;
using DG.Tweening;
using Framework.Manager.Sound;
using Framework.Manager.Resource;
using Framework.Core.UI;
using Framework.Plugin;

public class Btn_Ranking : MonoBehaviour
{
    public void OnButtonEvent()
    {
        AppMarketAuth.Instance.ShowLeaderboardUI();
    }
}
