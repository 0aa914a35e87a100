/*
 * Plays one sound effect clip through an AudioSource and stops itself once the clip should have
 * ended. Play assigns a new serial from a counter shared by every SEObject and records the start
 * and expiry in real time; Update tracks elapsed time and calls Stop once expiry passes. Stop
 * invokes the completion callback before clearing the serial, while disabling clears state without
 * the callback.
 */
using System;
using UnityEngine;

namespace Framework.Manager.Sound
{
    public class SEObject : MonoBehaviour
    {
        /// <summary>
        /// Zero marks no sound, since MakeSerialID increments before returning and the first serial
        /// is 1.
        /// </summary>
        public const ulong INVALID_SOUND_SERIAL = 0UL;

        [SerializeField]
        private AudioSource SETarget;
        public Action<SEObject> OnPlayToComplete;

        private string seName;
        private ulong serialID;

        private float elapseSeconds;

        private bool isPlaying;
        private float startTime;
        private float expireTime;

        #region property
        public float SpatialBlend
        {
            set
            {
                SETarget.spatialBlend = value;
            }
        }

        public float Volume
        {
            set
            {
                SETarget.volume = value;
            }
        }

        public bool Mute
        {
            set
            {
                SETarget.mute = value;
            }
        }

        #endregion


        public string SEName { get => seName; set => seName = value; }
        /// <summary>
        /// Restarts numbering for all SEObjects, so serials issued afterwards can repeat earlier
        /// ones.
        /// </summary>
        public static void ResetSoundSerial() { lastSerialID = 0; }

        public ulong SerialID { get { return serialID; } }
        public float ElapseSeconds { get { return elapseSeconds; } }

        void Update()
        {
            // Uses realtimeSinceStartup, so changes to Time.timeScale don't delay expiry.
            if (isPlaying)
            {
                var realTimeSinceStartup = Time.realtimeSinceStartup;
                elapseSeconds = realTimeSinceStartup - startTime;

                if (realTimeSinceStartup >= expireTime)
                {
                    Stop();
                }
            }
        }

        void OnDisable()
        {
            isPlaying = false;
            SETarget.clip = null;
            // Clears the callback without calling it, so a disabled object reports no completion.
            OnPlayToComplete = null;
        }

        /// <summary>
        /// A null clip leaves the current state unchanged; playing over an active sound takes a new
        /// serial without calling the old completion callback.
        /// </summary>
        public void Play(AudioClip clip)
        {
            if (null != clip)
            {
                isPlaying = true;

                SETarget.clip = clip;
                serialID = MakeSerialID();
                elapseSeconds = 0f;

                startTime = Time.realtimeSinceStartup;
                // Expiry is half a second past the clip length, e.g. a 2.0 s clip started at 10.0
                // expires at 12.5.
                expireTime = startTime + clip.length + 0.5f;

                SETarget.Play();
            }
        }

        public void Stop()
        {
            // The isPlaying check keeps the callback from firing twice when Stop follows expiry.
            if (null != SETarget && isPlaying)
            {
                isPlaying = false;
                SETarget.Stop();
                SETarget.clip = null;

                // The callback finds the sound by its serial, so the serial is reset after it.
                if (OnPlayToComplete != null)
                {
                    OnPlayToComplete(this);
                }
                serialID = INVALID_SOUND_SERIAL;
            }
        }

        private static ulong lastSerialID = 0;

        private ulong MakeSerialID()
        {
            lastSerialID++;
            return lastSerialID;
        }
    }
}
