/*
 * Keeps the vibration on/off choice in PlayerPrefs under "Vibration" as 1 or 0, and writes 1 on
 * first run. Unlike the sound buttons, this setup runs in Start, and the flag goes to
 * VibrationMgr.IsVibration as it is, not inverted. Each click flips and saves the flag, updates
 * the manager and the on or off icon, and plays the SUB_ICON sound.
 */
using UnityEngine;
using Framework.Manager.Sound;
using Framework.Manager.Resource;
using Framework.Core.UI;
using UnityEngine.UI;
using System;
using Framework.Manager.Vibration;

namespace Framework.Core.UI.Button
{
    public class Btn_Vibration : MonoBehaviour
    {
        [SerializeField]
        private Image Icon = null;

        // Memeber Variable
        private readonly string VibrationOnIcon = "UI_Img_Icon_OnVibration";
        private readonly string VibrationOffIcon = "UI_Img_Icon_OffVibration";

        private void Start()
        {
            if (false == PlayerPrefs.HasKey("Vibration"))
            {
                PlayerPrefs.SetInt("Vibration", Convert.ToInt32(true));
            }
            VibrationMgr.Instance.IsVibration = Convert.ToBoolean(PlayerPrefs.GetInt("Vibration"));

            string sprKey = Convert.ToBoolean(PlayerPrefs.GetInt("Vibration")) ? VibrationOnIcon : VibrationOffIcon;
            Icon.sprite = ResourceMgr.Instance.Load<Sprite>(GameResKey.UI_SPRITE, sprKey);
        }

        public void OnButtonEvent()
        {
            // The key is written in Start, so this check only skips clicks that arrive before
            // Start has run.
            if (true == PlayerPrefs.HasKey("Vibration"))
            {
                PlayerPrefs.SetInt("Vibration", Convert.ToInt32(!Convert.ToBoolean(PlayerPrefs.GetInt("Vibration"))));
                VibrationMgr.Instance.IsVibration = Convert.ToBoolean(PlayerPrefs.GetInt("Vibration"));

                string sprKey = Convert.ToBoolean(PlayerPrefs.GetInt("Vibration")) ? VibrationOnIcon : VibrationOffIcon;
                Icon.sprite = ResourceMgr.Instance.Load<Sprite>(GameResKey.UI_SPRITE, sprKey);
                SoundMgr.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");
            }
        }
    }
}
