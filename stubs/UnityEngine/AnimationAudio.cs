// Stand-in for UnityEngine's legacy Animation (clips with a length and events) and AudioSource
// (the Unity engine is not on this machine). Clips carry no curves here: playing one runs its
// time and sends its events; a sound plays for its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        ClampForever = 8
    }

    /// <summary>
    /// Unity's AnimationEvent carries typed floatParameter, intParameter, stringParameter and
    /// objectReferenceParameter values. Here a single literal string stands in for all of them, and
    /// it is converted to the receiver's parameter type only when the event is sent.
    /// </summary>
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        /// <summary> The literal argument the view gives the event ("Method(1)"), or null. </summary>
        internal string argument;
    }

    public sealed class AnimationClip : Object
    {
        internal float m_Length;
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length
        {
            get { return m_Length; }
        }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, WrapMode wrapMode)
        {
            this.clip = clip;
            this.wrapMode = wrapMode;
        }

        public AnimationClip clip { get; private set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Nothing in this stub reads weight, so setting it blends nothing, whereas Unity mixes
        /// playing states by their weights.
        /// </summary>
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : 0f; }
            set { speed = value * length; }
        }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField]
        internal AnimationClip m_Clip;
        [SerializeField]
        internal List<AnimationClip> m_Clips = new List<AnimationClip>();
        /// <summary> Plays the default clip each time the component turns on (the views mark it). </summary>
        [SerializeField]
        private bool m_PlayAutomatically;
        [SerializeField]
        private WrapMode m_WrapMode;
        private Dictionary<string, AnimationState> states;

        /// <summary>
        /// The states are built from m_Clips the first time they are needed and are never rebuilt.
        /// There is no AddClip or RemoveClip here, so the set of playable clips stays fixed after
        /// that first use. A default clip that is not in m_Clips has no state.
        /// </summary>
        private Dictionary<string, AnimationState> States
        {
            get
            {
                if (null == states)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip clip in m_Clips)
                    {
                        states[clip.name] = new AnimationState(clip, m_WrapMode);
                    }
                }
                return states;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return States.TryGetValue(name, out state) ? state : null;
            }
        }

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }

        /// <summary> Setting it sets every clip's state, as Unity does. </summary>
        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set
            {
                m_WrapMode = value;
                foreach (AnimationState state in States.Values)
                {
                    state.wrapMode = value;
                }
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return null != state && state.enabled;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return null == state ? null : state.clip;
        }

        /// <summary> Plays the clip from where its state is (a stopped state is at 0) and stops the others. </summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (null == state)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in States.Values)
            {
                if (other != state && other.enabled)
                {
                    other.enabled = false;
                    other.time = 0f;
                }
            }
            state.enabled = true;
            return true;
        }

        public bool Play()
        {
            return null != m_Clip && Play(m_Clip.name);
        }

        public void Stop()
        {
            foreach (AnimationState state in States.Values)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (null != state)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        /// <summary> Poses the object at the states' times: the clips carry no curves here, so nothing moves. </summary>
        public void Sample()
        {
        }

        internal override void EngineEnable(bool on)
        {
            if (on && m_PlayAutomatically && null != m_Clip)
            {
                Stop();
                Play(m_Clip.name);
            }
        }

        /// <summary> Runs each playing state's time; events passed are sent once the states are updated. </summary>
        internal override void EngineUpdate()
        {
            List<AnimationEvent> due = new List<AnimationEvent>();
            foreach (AnimationState s in States.Values)
            {
                if (!s.enabled)
                {
                    continue;
                }
                float from = s.time, to = from + Time.deltaTime * s.speed, length = s.length;
                WrapMode mode = WrapMode.Default == s.wrapMode ? WrapMode.Once : s.wrapMode;
                if (WrapMode.Loop == mode && length > 0f)
                {
                    for (; to >= length; to -= length, from = 0f)
                    {
                        Passed(s.clip, from, length, false, due);
                    }
                    Passed(s.clip, from, to, false, due);
                    s.time = to;
                }
                else if (to >= length)
                {
                    if (from < length)
                    {
                        Passed(s.clip, from, length, true, due);
                    }
                    s.time = WrapMode.ClampForever == mode ? length : 0f;
                    s.enabled = WrapMode.ClampForever == mode;
                }
                else
                {
                    Passed(s.clip, from, to, false, due);
                    s.time = to;
                }
            }
            foreach (AnimationEvent e in due)
            {
                if (!StandInEngine.SendMessage(gameObject, e.functionName, e.argument))
                {
                    Debug.LogError("AnimationEvent '" + e.functionName + "' on '" + name + "' has no receiver!");
                }
            }
        }

        private static void Passed(AnimationClip clip, float from, float to, bool toIncluded, List<AnimationEvent> due)
        {
            if (to <= from)
            {
                return;
            }
            foreach (AnimationEvent e in clip.m_Events)
            {
                if (e.time >= from && (e.time < to || (toIncluded && e.time <= to)))
                {
                    due.Add(e);
                }
            }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private bool m_Mute;
        [SerializeField]
        private float m_SpatialBlend;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        private bool playing;
        private float played;

        /// <summary> Changing the clip stops what is playing. </summary>
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip != value)
                {
                    Stop();
                }
                m_Clip = value;
            }
        }

        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        /// <summary>
        /// Volume, mute and spatialBlend are only stored. Nothing here produces sound, so only clip
        /// and loop affect how long isPlaying stays true.
        /// </summary>
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = null != m_Clip;
            played = 0f;
        }

        public void Stop()
        {
            playing = false;
            played = 0f;
        }

        internal override void EngineEnable(bool on)
        {
            if (!on)
            {
                Stop();
            }
            else if (m_PlayOnAwake && null != m_Clip)
            {
                Play();
            }
        }

        /// <summary> Sound runs in real time, not in scaled game time. </summary>
        internal override void EngineUpdate()
        {
            if (playing)
            {
                // A fixed 1/60 s is added each frame, whatever the real elapsed time or the time
                // scale. For example, a 0.5 s clip stops after 30 frames, and a looping 0.5 s clip
                // keeps playing with played wrapping back below 0.5.
                played += 1f / 60f;
                if (played >= m_Clip.length)
                {
                    playing = m_Loop && m_Clip.length > 0f;
                    played = playing ? played % m_Clip.length : 0f;
                }
            }
        }
    }
}
