/*
 * Button handler that plays the SUB_ICON sound effect from FrameworkResKey.SOUND_SE and then
 * starts the no-ads purchase through IAPMgr.
 */
using UnityEngine;
using Framework.Manager.IAP;
using Framework.Manager.Sound;
using Framework.Manager.Resource;

namespace Framework
{
    namespace Core.UI.Button
    {
        public class Btn_NoAds : MonoBehaviour
        {
            // Method
            public void OnButtonEvent()
            {
                SoundMgr.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");
                IAPMgr.Instance.OnNoAdsPurchase();
            }
        }
    }
}
