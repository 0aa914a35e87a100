/*
 * Plays background music through a single AudioSource on a child "BGM" object, and sound effects
 * through pooled SEObject instances placed under "SEContainer". Initialize must run first: it
 * resets the SE serial counter, adds an AudioListener if the scene has none, builds the pool and
 * creates both containers. Each SE that starts is recorded in sePlayingList by its SerialID. That
 * list drives StopSE, StopAllSE and the duplicate-name check. An entry leaves the list when its
 * SEObject reports completion through PlayToCompleteSE, which also returns the object to the pool.
 */
using UnityEngine;
using System.Collections;
using Framework.Core;
using System.Linq;
using System.Collections.Generic;
using Framework.Manager.Log;

namespace Framework.Manager.Sound
{
    /// <summary>
    /// Singleton that owns one 2D BGM source, looping unless PlayBGM says not to, and a pool of SE
    /// objects. SE requests with the same name inside a short window are dropped.
    /// </summary>
    public sealed class SoundMgr : TSingleton<SoundMgr>, IPlaySound
    {
		#region BGM Audio
		AudioSource bgmAudioSource;
		float volumeBGM = 1.0f;
		bool isRepeat = false;

		IEnumerator _bgmFadeOutProcess;

		bool isMuteBGM;
		/// <summary>
		/// Changing this mutes the source at once and, through SetBGMMute, stops or restarts the
		/// current clip; assigning the same value does nothing.
		/// </summary>
		public bool IsMuteBGM
		{
			get
			{
				return isMuteBGM;
			}
			set
			{
				if (isMuteBGM != value)
				{
					isMuteBGM = value;
					SetBGMMute(isMuteBGM);
				}
			}
		}

		/// <summary>
		/// Applied to the source at once through SetBGMVolume; assigning the same value does
		/// nothing.
		/// </summary>
		public float VolumeBGM
		{
			get
			{
				return volumeBGM;
			}
			set
			{
				if (volumeBGM != value)
				{
					volumeBGM = value;
					SetBGMVolume(volumeBGM);
				}
			}
		}
		#endregion BGM Audio

		#region SE Audio
		class SEObjectPool : TObjectPool<SEObject> { }
		SEObjectPool seObjectPool = new SEObjectPool();
		/// <summary>
		/// Window within which a second request for an SE with the same name is refused;
		/// IsAbleToPlay compares it against SEObject.ElapseSeconds.
		/// </summary>
		readonly float SAME_TIME_PLAY_LIMIT_SECONDS = 0.2f;
		/// <summary>
		/// Every started SE, keyed by SerialID; entries whose object has been destroyed compare
		/// equal to null and are skipped or removed.
		/// </summary>
		Dictionary<ulong, SEObject> sePlayingList = new Dictionary<ulong, SEObject>();

		Transform sePoolContainer;
		Transform seContainer;

		bool isMuteSE;
		float volumeSE = 0.4f;

		/// <summary>
		/// Read only when an SE starts, in IsAbleToPlay and PlaySE_Impl, so changing it leaves
		/// effects already playing untouched; while it is true, every new SE request is refused.
		/// </summary>
		public bool IsMuteSE
		{
			get
			{
				return isMuteSE;
			}
			set
			{
				if (isMuteSE != value)
				{
					isMuteSE = value;
				}
			}
		}

		/// <summary>
		/// Like IsMuteSE, this is read only when an SE starts; a value of 0 or below blocks every
		/// new SE.
		/// </summary>
		public float VolumeSE
		{
			get
			{
				return volumeSE;
			}
			set
			{
				if (volumeSE != value)
				{
					volumeSE = value;
				}
			}
		}
		#endregion SE Audio

		public void Initialize ()
		{
			SEObject.ResetSoundSerial();
            
            // A listener is added to this object only when none exists anywhere in the scene;
            // without one nothing would be heard.
            if (null == FindObjectOfType<AudioListener>())
            {
                this.gameObject.AddComponent<AudioListener>();
            }

			// InitPooling must run before any PlaySE call, because Rent relies on the prefab
			// handed to the pool here.
			InitPooling();
            InitBGM();
            InitSE();
		}

		public override void ReleaseSingletonData ()
		{
			// Playback is stopped before the pool is cleared, so no playing SE is left attached to
			// pooled objects.
			StopBGM();
			StopAllSE();

			seObjectPool.Clear();
		}

		#region Release Functions
		void InitBGM()
		{
			GameObject goBGM = new GameObject();
            
			if (null != goBGM)
			{
				goBGM.name = "BGM";
				goBGM.transform.SetParent(this.transform);

				bgmAudioSource = goBGM.AddComponent<AudioSource>();
				if (null != bgmAudioSource)
				{
					bgmAudioSource.loop = true;
					bgmAudioSource.spatialBlend = 0.0f; // 2D Sound
					bgmAudioSource.playOnAwake = false;

					// Applies any mute or volume set before Initialize, since the setters skip the
					// source while it is still null.
					SetBGMMute(isMuteBGM);
					SetBGMVolume(volumeBGM);
				}
			}
		}
		#endregion Release Functions

		#region BGM Functions
		public void PlayBGM(string name, bool isRepeat = true)
		{
			// A null or empty name acts as a stop request.
			if (string.IsNullOrEmpty(name))
			{
				StopBGM();
				return;
			}

			if (null != bgmAudioSource)
			{
				// If the load fails, the source is left with no clip and Play is not called.
				bgmAudioSource.clip = CoreContext.ResourceMgr.Load<AudioClip>(FrameworkResKey.SOUND_BGM, name);
				if (null != bgmAudioSource.clip)
				{
					this.isRepeat = isRepeat;
					bgmAudioSource.loop = isRepeat;
					bgmAudioSource.Play();
				}
			}
		}

		public void StopBGM()
		{
			if (null != bgmAudioSource && null != bgmAudioSource.clip)
			{
				bgmAudioSource.Stop();
			}
		}

		/// <summary>
		/// Muting stops playback rather than only silencing it, and unmuting calls Play, which
		/// starts the clip from its beginning; with no clip, only the mute flag changes.
		/// </summary>
		void SetBGMMute(bool isMute)
		{
            if(null != bgmAudioSource)
            {
                bgmAudioSource.mute = isMute;
                if (null != bgmAudioSource.clip)
                {
                    if (isMute)
                    {
                        bgmAudioSource.Stop();
                    }
                    else
                    {
                        bgmAudioSource.Play();
                    }
                }
            }
		}

		void SetBGMVolume(float volume)
		{
			if (null != bgmAudioSource)
			{
				bgmAudioSource.volume = volume;
			}
		}
		#endregion BGM Functions

		#region SE Functions
		void InitPooling()
		{
			if (null == sePoolContainer)
			{
				GameObject goPoolContainer = new GameObject();
				goPoolContainer.name = "SoundPoolContainer";

				sePoolContainer = goPoolContainer.transform;
				sePoolContainer.SetParent(this.transform);
			}

			GameObject goSoundPrefab = CoreContext.ResourceMgr.Load<GameObject>(FrameworkResKey.SOUND, "SEObject");

			seObjectPool.Initialize(goSoundPrefab, sePoolContainer);
		}

		void InitSE()
		{
			if (null == seContainer)
			{
				GameObject goPoolContainer = new GameObject();
				goPoolContainer.name = "SEContainer";

				seContainer = goPoolContainer.transform;
				seContainer.SetParent(this.transform);
			}
		}

        public ulong PlaySE(ResKey resKey, string name)
        {
            return PlaySE_Impl(resKey, name);
        }

        public void StopSE(ulong serialID)
		{
            SEObject seObject;
            // An unknown serial is ignored. A destroyed object is dropped from the list here; a
            // live one is only told to stop and stays listed until PlayToCompleteSE removes it.
            if (sePlayingList.TryGetValue(serialID, out seObject))
            {
                if (null == seObject)
                {
                    sePlayingList.Remove(serialID);
                }
                else
                {
                    seObject.Stop();
                }
            }
		}

		public void StopAllSE()
		{
			// The keys are copied first because StopSE can remove entries, which would break
			// enumeration of the dictionary.
			ulong[] serialIDs = sePlayingList.Keys.ToArray();
			if (null != serialIDs)
			{
				int length = serialIDs.Length;
				for (int i = 0; i < length; ++i)
				{
					StopSE(serialIDs[i]);
				}
			}
		}

        public float GetSELength(ResKey resKey, string name)
        {
            // Returns 0 when the clip fails to load and whenever IsAbleToPlay refuses, so it also
            // yields 0 while SE is muted, while the volume is 0, or if the same name started
            // within the last 0.2 seconds.
            if (IsAbleToPlay(name))
            {
                AudioClip clip = CoreContext.ResourceMgr.Load<AudioClip>(resKey, name);
                if (null != clip)
                {
                    return clip.length;
                }
            }

            return 0.0f;
        }

        /// <summary>
        /// Returns 0 when nothing was played. PlaySE reaches only the default 2D path; SpatialBlend
        /// is 1 for 3D and 0 for 2D, and the object takes the current volume and mute state when it
        /// starts.
        /// </summary>
        ulong PlaySE_Impl(ResKey resKey, string name, bool is3DSound = false)
        {
            if (IsAbleToPlay(name))
            {
                AudioClip clip = CoreContext.ResourceMgr.Load<AudioClip>(resKey, name);
                if (null != clip)
                {
                    SEObject seObject = seObjectPool.Rent(seContainer);
                    if (null != seObject)
                    {
                        seObject.gameObject.SetActive(true);
                        seObject.transform.SetParent(seContainer);
                        seObject.SpatialBlend = is3DSound ? 1 : 0;
                        seObject.Volume = volumeSE;
                        seObject.Mute = isMuteSE;
                        seObject.SEName = name;
                        seObject.OnPlayToComplete = PlayToCompleteSE;
                        seObject.Play(clip);
                        // Registered after Play, under the serial the object carries;
                        // Dictionary.Add throws if that serial is already listed.
                        sePlayingList.Add(seObject.SerialID, seObject);

                        return seObject.SerialID;
                    }
                }
            }

            return 0;
        }

		/// <summary>
		/// 용량이 작고 여러번 재생될 수 있는 SE의 경우 일정 시간안에 동일한 이름으로 재생될 경우 무시된다
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		bool IsAbleToPlay(string name)
        {
            // Example: if "click" started 0.1 seconds ago, a new "click" request is refused
            // because 0.1 < 0.2; at 0.25 seconds it passes. Muting, or a volume of 0, refuses
            // every name before this check is reached.
            if ((!isMuteSE) && (0.0f < volumeSE))
            {
                if (string.IsNullOrEmpty(name))
                {
                    LogManager.LogError("[SoundMgr::Skiped] _fx_sound_name");
                    return false;
                }

                foreach (SEObject seObject in sePlayingList.Values)
                {
                    if (null == seObject)
                        continue;

                    if ((seObject.ElapseSeconds < SAME_TIME_PLAY_LIMIT_SECONDS) && seObject.SEName.Equals(name))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Installed as each SEObject's OnPlayToComplete. The entry is removed before the object
        /// goes back to the pool, so a reused object is not found under its old serial.
        /// </summary>
        void PlayToCompleteSE(SEObject seObject)
        {
            if (null != seObject)
            {
                if (sePlayingList.ContainsKey(seObject.SerialID))
                {
                    sePlayingList.Remove(seObject.SerialID);
                }

                seObjectPool.Return(seObject);
            }
        }
		#endregion SE Functions
	}
}
