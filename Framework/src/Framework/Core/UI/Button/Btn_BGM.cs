/*
 * Keeps the background music on/off choice in PlayerPrefs under "BGM" as 1 or 0, and writes 1 on
 * first run. Awake and each click pass the inverse of that flag to SoundMgr.IsMuteBGM and load the
 * matching on or off icon. A click also flips the stored flag and then plays the SUB_ICON sound.
 */
using UnityEngine;
using Framework.Manager.Sound;
using Framework.Manager.Resource;
using Framework.Core.UI;
using UnityEngine.UI;
using System;

namespace Framework.Core.UI.Button
{
    public class Btn_BGM : MonoBehaviour
    {
        [SerializeField]
        private Image Icon = null;

        // Memeber Variable
        private readonly string BGMOnIcon = "UI_Img_Icon_OnBGM";
        private readonly string BGMOffIcon = "UI_Img_Icon_OffBGM";

        private void Awake()
        {
            if (false == PlayerPrefs.HasKey("BGM"))
            {
                PlayerPrefs.SetInt("BGM", Convert.ToInt32(true));
            }
            SoundMgr.Instance.IsMuteBGM = !Convert.ToBoolean(PlayerPrefs.GetInt("BGM"));

            string sprKey = Convert.ToBoolean(PlayerPrefs.GetInt("BGM")) ? BGMOnIcon : BGMOffIcon;
            Icon.sprite = ResourceMgr.Instance.Load<Sprite>(GameResKey.UI_SPRITE, sprKey);
        }

        public void OnButtonEvent()
        {
            // The key is created in Awake, so this only skips clicks arriving before Awake has
            // run.
            if (true == PlayerPrefs.HasKey("BGM"))
            {
                // Toggle: a stored 1 reads as true, is negated to false and saved as 0; a 0 turns
                // back into 1.
                PlayerPrefs.SetInt("BGM", Convert.ToInt32(!Convert.ToBoolean(PlayerPrefs.GetInt("BGM"))));
                SoundMgr.Instance.IsMuteBGM = !Convert.ToBoolean(PlayerPrefs.GetInt("BGM"));

                string sprKey = Convert.ToBoolean(PlayerPrefs.GetInt("BGM")) ? BGMOnIcon : BGMOffIcon;
                Icon.sprite = ResourceMgr.Instance.Load<Sprite>(GameResKey.UI_SPRITE, sprKey);
                SoundMgr.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");
            }
        }
    }
}
