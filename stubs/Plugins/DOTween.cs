// Stand-in for DOTween (DG.Tweening): tweens and sequences stepped each frame in scaled time by
// the plugins' hidden runner; a tween whose target was destroyed stops, as in DOTween's safe mode.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist here, while DOTween's Ease offers many more curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
    }

    public abstract class Tween
    {
        internal Ease ease;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool alive = true;
        private float at = -1f;          // time last rendered within the current loop, -1 before it
        private int loopsDone;

        internal abstract float Duration { get; }
        internal abstract bool TargetsAlive();
        /// <summary> Sets the values for time to of one loop, coming from time from. </summary>
        internal abstract void Render(float from, float to);

        internal static float Evaluate(Ease ease, float k)
        {
            k = Math.Clamp(k, 0f, 1f);
            return Ease.OutQuad == ease ? k * (2f - k) : k;
        }

        /// <summary> Advances a playing tween that is not inside a sequence. </summary>
        internal void Step(float dt)
        {
            if (!TargetsAlive())
            {
                alive = false;
                return;
            }
            float d = Duration;
            float to = Math.Max(at, 0f) + dt;
            while (to >= d - 0.0001f)     // a step's float error does not cost a frame
            {
                Render(at, d);
                to = Math.Max(to - d, 0f);
                at = -1f;
                if (!alive)
                {
                    return;
                }
                if (loops >= 0 && ++loopsDone >= loops)
                {
                    alive = false;
                    if (null != onComplete)
                    {
                        onComplete();
                    }
                    return;
                }
                if (d <= 0f)
                {
                    return;
                }
            }
            Render(at, to);
            at = to;
        }

        internal void DoKill(bool complete)
        {
            if (alive)
            {
                alive = false;
                if (complete)
                {
                    Render(at, Duration);
                    if (null != onComplete)
                    {
                        onComplete();
                    }
                }
            }
        }
    }

    /// <summary> Tweens one Vector3 of a target from its value at start to an end value. </summary>
    public class Tweener : Tween
    {
        internal readonly UnityEngine.Object target;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly float duration;
        private readonly bool rotation;
        private bool started;
        private Vector3 start;
        private Vector3 end;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, bool rotation)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.rotation = rotation;
            ease = Ease.OutQuad;
            DOTween.Add(this);
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override bool TargetsAlive()
        {
            return null != target;
        }

        internal override void Render(float from, float to)
        {
            if (!started)
            {
                started = true;
                start = getter();
                if (rotation)
                {
                    // The short way round, as RotateMode.Fast does.
                    end = new Vector3(start.x + Turn(end.x - start.x), start.y + Turn(end.y - start.y), start.z + Turn(end.z - start.z));
                }
            }
            float k = duration > 0f ? Evaluate(ease, to / duration) : 1f;
            setter(start + (end - start) * k);
        }

        private static float Turn(float delta)
        {
            delta %= 360f;
            return delta > 180f ? delta - 360f : (delta < -180f ? delta + 360f : delta);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private float duration;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal override float Duration
        {
            get { return duration; }
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            items.Add((duration, tween, null));
            duration += tween.Duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        internal override bool TargetsAlive()
        {
            return items.TrueForAll(x => null == x.tween || x.tween.TargetsAlive());
        }

        internal override void Render(float from, float to)
        {
            if (duration > 0f)
            {
                from = from < 0f ? from : duration * Evaluate(ease, from / duration);
                to = duration * Evaluate(ease, to / duration);
            }
            foreach ((float at, Tween tween, TweenCallback callback) in items)
            {
                if (!alive || at > to)
                {
                    return;
                }
                if (null != tween && at + tween.Duration > from)
                {
                    tween.Render(from - at, Math.Min(to - at, tween.Duration));
                }
                else if (null != callback && at > from)
                {
                    callback();
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary> Kills the playing tweens of a target, or the given tween itself. </summary>
        public static void Kill(object targetOrTween, bool complete = false)
        {
            if (null != targetOrTween)
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (t == targetOrTween || (t is Tweener tweener && (object)tweener.target == targetOrTween))
                    {
                        t.DoKill(complete);
                    }
                }
            }
        }

        internal static void Add(Tween tween)
        {
            Plugins.Runner.Ensure();
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                try
                {
                    if (t.alive)
                    {
                        t.Step(dt);
                    }
                }
                catch (Exception e)
                {
                    t.alive = false;
                    Debug.LogError(e.ToString());
                }
            }
            tweens.RemoveAll(t => !t.alive);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, endValue, duration, false);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0f, endValue, 0f), duration, false);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(endValue, 0f, 0f), duration, false);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), duration, false);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, true);
        }

        /// <summary>
        /// Returns nothing here, where DOTween's DOKill returns how many tweens it killed.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary> A null tween is ignored, as DOTween does. </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (null != t)
            {
                t.DoKill(complete);
            }
        }

        /// <summary> Tweens play from the moment they are made and nothing pauses them here. </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }
}
