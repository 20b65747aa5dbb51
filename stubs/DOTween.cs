// Stand-in for the DOTween tween library (DG.Tweening): only the members the scripts call. Tweens interpolate
// each engine frame, on scaled time or, after SetUpdate(true), on unscaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart
    }

    public enum Ease
    {
        OutQuad, Linear
    }

    public class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal bool unscaled;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal float duration;
        internal float position;
        internal bool started;
        internal Action onStart;
        internal Action<float> onUpdate;
        internal TweenCallback onComplete;

        internal void Apply(float linear)
        {
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            onUpdate?.Invoke(ease == Ease.Linear ? linear : linear * (2 - linear));
        }

        /// <summary>
        /// Moves the tween on by dt; true once it has completed.
        /// </summary>
        internal bool Advance(float dt)
        {
            position += dt;
            if (position < duration)
            {
                Apply(position / duration);
                return false;
            }
            if (loops < 0 || --loops > 0)
            {
                position = duration > 0 ? position % duration : 0;
                Apply(position / Math.Max(duration, 1e-6f));
                return false;
            }
            Complete();
            return true;
        }

        internal void Complete()
        {
            Apply(1);
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            float start = duration;
            duration += tween.duration;
            Action<float> previous = onUpdate;
            onUpdate = t =>
            {
                previous?.Invoke(t);
                float time = t * duration;
                if (time >= start)
                {
                    // A nested tween only gets its value here, so its onComplete never fires in
                    // this stub, while DOTween calls the completion callbacks of a sequence's
                    // nested tweens.
                    tween.Apply(tween.duration > 0 ? Math.Min(1, (time - start) / tween.duration) : 1);
                }
            };
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static int Kill(object id, bool complete = false)
        {
            List<Tween> killed = tweens.Where(t => Equals(t.id, id)).ToList();
            foreach (Tween tween in killed)
            {
                tweens.Remove(tween);
                if (complete)
                {
                    tween.Complete();
                }
            }
            return killed.Count;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                if (!(tween.target is null) && tween.target == null || tween.Advance(tween.unscaled ? unscaledDeltaTime : deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { duration = delay, onComplete = callback, unscaled = ignoreTimeScale, ease = Ease.Linear });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color from = default;
            return DOTween.Add(new Tweener { target = target, duration = duration, onStart = () => from = target.color, onUpdate = t => target.color = Color.Lerp(from, endValue, t) });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(new Tweener { target = target, duration = duration, onStart = () => from = target.position, onUpdate = t => target.position = Vector3.Lerp(from, endValue, t) });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = default;
            return DOTween.Add(new Tweener { target = target, duration = duration, onStart = () => from = target.rotation, onUpdate = t => target.rotation = Quaternion.Slerp(from, Quaternion.Euler(endValue), t) });
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            DOTween.tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }

        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.unscaled = isIndependentUpdate;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }
    }
}
