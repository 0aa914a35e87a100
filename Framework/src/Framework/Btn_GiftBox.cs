/*
 * Runs a repeating timed gift box. PlayerPrefs keep the current step and the tick count at which
 * its timer started, and that step's row from GameDBMgr.Data supplies the timer length in seconds
 * and the reward value. Start restores or seeds this state, works out the end tick and starts
 * OnProcessTimer, which redraws the remaining time each second and switches the button to its
 * claimable icon once the end tick passes. A click while claimable adds the claimed step's Value
 * to the user's Star count, moves to the next step (held at the last one) and restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Define;
using Framework.Core;
using Framework.Core.UI.Button;
using Framework.Core.UI;
using Framework.Manager.Resource;
using Framework.Manager.Log;
using Framework.Manager.Sound;
using Framework.Manager.GameData;

namespace Framework
{
    namespace Core.UI.Button
    {
        public class Btn_GiftBox : MonoBehaviour
        {
            [SerializeField]
            private Image Icon = null;
            [SerializeField]
            private Text RemainTime = null;

            // Member Variable
            private long openTimeTicks = 0;
            private long endTimeTicks = 0;
            private bool isReward = false;             // 받을 수 있는지 여부
            private readonly string GiftBoxIcon = "UI_Img_Icon_GiftBox";
            private readonly string GiftBoxRewardIcon = "UI_Img_Icon_GiftBox_Reward";
            private System.Text.StringBuilder builder = new System.Text.StringBuilder();

            private void Start()
            {
                if (false == PlayerPrefs.HasKey("GiftBoxStep"))
                {
                    PlayerPrefs.SetInt("GiftBoxStep", DefineLib.ONE);
                }

                if (false == PlayerPrefs.HasKey("GiftBoxOpenTime"))
                {
                    PlayerPrefs.SetString("GiftBoxOpenTime", System.DateTime.Now.Ticks.ToString());
                }

                // With no row for the stored step nothing is set up and isReward stays false, so
                // clicks do nothing.
                var info = GameDBMgr.Data.FindGiftBox(PlayerPrefs.GetInt("GiftBoxStep"));
                if (null != info)
                {
                    openTimeTicks = System.Convert.ToInt64(PlayerPrefs.GetString("GiftBoxOpenTime"));
                    // The end tick is the start plus the step's Timer; for example, Timer 3600
                    // adds 36,000,000,000 ticks of 100 ns each, one hour.
                    endTimeTicks = openTimeTicks + System.TimeSpan.FromSeconds(info.Timer).Ticks;

                    // If the stored start is old enough the box is claimable at once; the
                    // coroutine then skips its loop and sets the same state again.
                    this.SetRewardState(System.DateTime.Now.Ticks >= endTimeTicks);
                    StartCoroutine(OnProcessTimer());
                }
            }

            private IEnumerator OnProcessTimer()
            {
                if (true == PlayerPrefs.HasKey("GiftBoxStep") && true == PlayerPrefs.HasKey("GiftBoxOpenTime"))
                {
                    while (System.DateTime.Now.Ticks < endTimeTicks)
                    {
                        var remainTime = System.TimeSpan.FromTicks(endTimeTicks - System.DateTime.Now.Ticks);
                        builder.Remove(0, builder.Length);
                        // Only the hours, minutes and seconds parts are shown, each padded to two
                        // digits, for example 01:05:09.
                        builder.AppendFormat("{0}:{1}:{2}", remainTime.Hours.ToString("D2"), remainTime.Minutes.ToString("D2"), remainTime.Seconds.ToString("D2"));
                        RemainTime.text = builder.ToString();
                        yield return new WaitForSeconds(1f);
                    }

                    this.SetRewardState(true);
                }
            }

            /// <summary>
            /// Swaps the icon and shows the timer text only while not claimable.
            /// </summary>
            private void SetRewardState(bool isReward)
            {
                Icon.sprite = ResourceMgr.Instance.Load<Sprite>(GameResKey.UI_SPRITE, isReward ? GiftBoxRewardIcon : GiftBoxIcon);
                RemainTime.gameObject.SetActive(!isReward);
                this.isReward = isReward;
            }

            public void OnButtonEvent()
            {
                if (true == isReward)
                {
                    // The claimed box's value is what is added.
                    var claimed = GameDBMgr.Data.FindGiftBox(PlayerPrefs.GetInt("GiftBoxStep"));
                    // The next step is capped at the box count: with 5 boxes, step 4 goes to 5 and
                    // step 5 stays at 5, repeating the last box.
                    int giftBoxStep = PlayerPrefs.GetInt("GiftBoxStep") + 1 > GameDBMgr.Data.GetGiftBoxCount() ? GameDBMgr.Data.GetGiftBoxCount() : PlayerPrefs.GetInt("GiftBoxStep") + 1;
                    PlayerPrefs.SetInt("GiftBoxStep", giftBoxStep);
                    PlayerPrefs.SetString("GiftBoxOpenTime", System.DateTime.Now.Ticks.ToString());
                    var info = GameDBMgr.Data.FindGiftBox(PlayerPrefs.GetInt("GiftBoxStep"));
                    // The reward is only added when the new step has a row; otherwise the new step
                    // and start time are still saved but nothing is granted.
                    if (null != info)
                    {
                        openTimeTicks = System.Convert.ToInt64(PlayerPrefs.GetString("GiftBoxOpenTime"));
                        endTimeTicks = openTimeTicks + System.TimeSpan.FromSeconds(info.Timer).Ticks;

                        // The coroutine's first pass fills the timer text before SetRewardState(false)
                        // shows it.
                        StartCoroutine(OnProcessTimer());

                        this.SetRewardState(false);
                        TInstance<UserInfo>.Get().Star += claimed.Value;
                    }
                }
            }
        }
    }
}
