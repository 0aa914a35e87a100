/*
 * Vibrates an Android device through the system vibrator service while the IsVibration flag is on.
 * The Java handles are static fields created when the type is first used, so they need an Android
 * player. The flag starts from the "Vibration" preference, where nonzero means on, and defaults to
 * true when the preference is unset.
 */
using UnityEngine;
using Framework.Core;
using System;

namespace Framework.Manager.Vibration
{
    public class VibrationMgr : TSingleton<VibrationMgr>
    {
        public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

        bool isVibration;
        /// <summary>
        /// Changes only the in-memory flag; nothing here writes it back to PlayerPrefs.
        /// </summary>
        public bool IsVibration
        {
            get { return isVibration; }
            set
            {
                if (isVibration != value)
                {
                    isVibration = value;
                }
            }
        }
        
        void Awake()
        {
            if (PlayerPrefs.HasKey("Vibration"))
            {
                IsVibration = Convert.ToBoolean(PlayerPrefs.GetInt("Vibration"));
            }
            else
            {
                IsVibration = true;
            }
        }

        public void OnVibrate(long milliseconds)
        {
            if (isVibration)
            {
                // Passes the duration in milliseconds to the Java vibrate(long) method.
                vibrator.Call("vibrate", milliseconds);
            }
        }
    }
}
