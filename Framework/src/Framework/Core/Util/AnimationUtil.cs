/*
 * Static helpers for legacy Animation components: PlayAnimation restarts a clip from time 0,
 * StopAnimation and ResetAni end or rewind it, and ReadyAni poses a clip's first frame. ReadyAni
 * also queues the component in a shared static list, which the instance's LateUpdate drains by
 * stopping each entry. Every helper returns quietly (or returns false or 0) when the component is
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Core.Util
{
    public class AnimationUtil : TInstance<AnimationUtil>
    {
        /// <summary>
        /// Static so the static ReadyAni can queue into it; it is emptied after each LateUpdate
        /// pass.
        /// </summary>
        static List<LateUpdateCommand_Stop> LateUpdateCommands = new List<LateUpdateCommand_Stop>();

        private class LateUpdateCommand_Stop
        {
            public Animation _Anim = null;

            public LateUpdateCommand_Stop(Animation anim)
            {
                _Anim = anim;
            }
        }

        /// <summary>
        /// Stops every animation ReadyAni queued this frame, then clears the list so each entry is
        /// stopped once.
        /// </summary>
        private void LateUpdate()
        {
            if (LateUpdateCommands.Count == 0)
                return;

            for (int i = 0; i < LateUpdateCommands.Count; i++)
            {
                LateUpdateCommands[i]._Anim.Stop();
            }

            LateUpdateCommands.Clear();
        }

        //* 주의. Animation 컴포넌트를 통한 세팅(방식1)은 'animation 컴포넌트 참조' 방식이다.

        public static void PlayAnimation(Animation anim, string clipName, WrapMode mode, float animSpeed = 1f)
        {
            if (null == anim)
                return;

            // Rewinds and resets the clip state first, so a clip paused or slowed by ReadyAni or
            // ResetAni plays again from the start at the requested speed.
            anim[clipName].time = 0;
            anim[clipName].normalizedSpeed = 1;
            anim[clipName].speed = animSpeed;
            anim[clipName].weight = 1;
            anim.wrapMode = mode;

            anim.Play(clipName);
        }

        public static void StopAnimation(Animation anim)
        {
            if (null == anim)
                return;

            anim.Stop();
        }

        public static void StopAnimation(Animation anim, string clipName)
        {
            if (null == anim)
                return;

            anim.Stop(clipName);
        }

        public static bool IsPlayingAnimation(Animation anim, string clipName)
        {
            if (anim)
                return anim.IsPlaying(clipName);
            return false;
        }

        /// <summary>
        /// With speed 0, Sample applies the frame at normalized time 0 and Play keeps the clip
        /// active without advancing; the queued entry has LateUpdate stop it later.
        /// </summary>
        public static void ReadyAni(Animation anim, string clipName)
        {
            if (null == anim)
                return;

            anim[clipName].normalizedTime = 0;
            anim[clipName].normalizedSpeed = 0;
            anim[clipName].speed = 0;
            anim.Sample();
            anim.Play(clipName);
            LateUpdateCommands.Add(new LateUpdateCommand_Stop(anim));
        }

        /// <summary>
        /// Enabling the state only around Sample applies the time-0 pose and leaves the clip
        /// disabled, so nothing stays playing and nothing is queued.
        /// </summary>
        public static void ResetAni(Animation anim, string clipName)
        {
            if (null == anim)
                return;

            anim[clipName].normalizedTime = 0;
            anim[clipName].normalizedSpeed = 0;
            anim[clipName].speed = 0;

            anim[clipName].enabled = true;
            anim.Sample();
            anim[clipName].enabled = false;
        }

        /// <summary>
        /// The implicit bool test is also false for a destroyed component, which returns 0.
        /// </summary>
        public static float GetAniLength(Animation anim, string clipName)
        {
            if (anim)
                return anim.GetClip(clipName).length;
            return 0;
        }
    }
}
