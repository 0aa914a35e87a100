/*
 * Keeps the sound effect on/off choice in PlayerPrefs under "SoundEffect" as 1 or 0, and writes 1
 * on first run. Awake and each click pass the inverse of that flag to SoundMgr.IsMuteSE and load
 * the matching on or off icon. On a click the flag is flipped and saved before the SUB_ICON sound
 * is played, so that sound goes through SoundMgr with the new mute state already set.
 */
using UnityEngine;
using Framework.Manager.Sound;
using Framework.Manager.Resource;
using Framework.Core.UI;
using UnityEngine.UI;
using System;

namespace Framework.Core.UI.Button
{
    public class Btn_SoundEffect : MonoBehaviour
    {
        [SerializeField]
        private Image Icon = null;

        // Member Variable
        private readonly string SEOnIcon = "UI_Img_Icon_OnSE";
        private readonly string SEOffIcon = "UI_Img_Icon_OffSE";

        private void Awake()
        {
            if (false == PlayerPrefs.HasKey("SoundEffect"))
            {
                PlayerPrefs.SetInt("SoundEffect", Convert.ToInt32(true));
            }
            SoundMgr.Instance.IsMuteSE = !Convert.ToBoolean(PlayerPrefs.GetInt("SoundEffect"));

            string sprKey = Convert.ToBoolean(PlayerPrefs.GetInt("SoundEffect")) ? SEOnIcon : SEOffIcon;
            Icon.sprite = ResourceMgr.Instance.Load<Sprite>(GameResKey.UI_SPRITE, sprKey);
        }

        public void OnButtonEvent()
        {
            // The key is created in Awake, so this only skips clicks arriving before Awake has
            // run.
            if (true == PlayerPrefs.HasKey("SoundEffect"))
            {
                PlayerPrefs.SetInt("SoundEffect", Convert.ToInt32(!Convert.ToBoolean(PlayerPrefs.GetInt("SoundEffect"))));
                SoundMgr.Instance.IsMuteSE = !Convert.ToBoolean(PlayerPrefs.GetInt("SoundEffect"));

                string sprKey = Convert.ToBoolean(PlayerPrefs.GetInt("SoundEffect")) ? SEOnIcon : SEOffIcon;
                Icon.sprite = ResourceMgr.Instance.Load<Sprite>(GameResKey.UI_SPRITE, sprKey);
                SoundMgr.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");
            }
        }
    }
}
