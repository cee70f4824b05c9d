// Replacement for DOTween (DG.Tweening), written from the game's calls: the members it uses, tweening for real.
// Tweens tick by Time.deltaTime from a MonoBehaviour made here; the delay comes once, before the first loop;
// OnComplete follows the last loop; a tween whose target object is destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void DOSetter<T>(T pNewValue);

    public enum Ease { OutQuad, Linear, InOutBack, OutCirc, Flash }
    public enum LoopType { Restart, Yoyo }
    public enum UpdateType { Normal, Fixed }
    public enum RotateMode { Fast }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    public class Tweener
    {
        private readonly UnityEngine.Object target;
        private readonly Action start;
        private readonly Action<float> apply;
        private readonly float duration;
        private float delay;
        private float elapsed;
        private int loops = 1;
        private LoopType loopType;
        private Ease ease = Ease.OutQuad;
        private bool started, paused, killed;
        private TweenCallback onComplete;

        /// <summary>start takes the start values when the delay is over; apply sets the value at an eased fraction.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Action start, Action<float> apply)
        {
            this.target = target;
            this.duration = Math.Max(duration, 1e-4f);
            this.start = start;
            this.apply = apply;
            DOTween.Add(this);
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>-1 loops for ever.</summary>
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetUpdate(UpdateType updateType) => this;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tweener Pause()
        {
            paused = true;
            return this;
        }

        public Tweener Play()
        {
            paused = false;
            return this;
        }

        public void Kill(bool complete = false)
        {
            if (complete && !killed)
                Finish();
            killed = true;
        }

        private void Finish()
        {
            if (!started)
                start?.Invoke();
            apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
            killed = true;
            onComplete?.Invoke();
        }

        /// <summary>False once the tween is over.</summary>
        internal bool Tick(float deltaTime)
        {
            if (killed || (!ReferenceEquals(target, null) && target == null))
                return false;
            if (paused)
                return true;
            elapsed += deltaTime;
            if (elapsed < delay)
                return true;
            if (!started)
            {
                started = true;
                start?.Invoke();
            }
            float t = (elapsed - delay) / duration;
            int loop = (int)t;
            if (loops >= 0 && loop >= Math.Max(loops, 1))
            {
                Finish();
                return false;
            }
            float p = t - loop;
            apply(Eased(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p));
            return true;
        }

        private float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    p *= 2;
                    if (p < 1)
                        return 0.5f * p * p * ((s + 1) * p - s);
                    p -= 2;
                    return 0.5f * (p * p * ((s + 1) * p + s) + 2);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (p - 1) * (p - 1));
                case Ease.Flash:
                    // A flash: the value jumps from start to end halfway through.
                    return p < 0.5f ? 0 : 1;
                default:
                    return p * (2 - p);
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static Ticker ticker;

        internal static void Add(Tweener tween)
        {
            if (ticker == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                ticker = go.AddComponent<Ticker>();
            }
            tweens.Add(tween);
        }

        /// <summary>Tweens a value through a setter; killed with the object the setter belongs to.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(setter.Target as UnityEngine.Object, duration, null, p => setter(startValue + (endValue - startValue) * p));

        private class Ticker : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tweener tween in tweens.ToArray())
                {
                    if (!tween.Tick(Time.deltaTime))
                        tweens.Remove(tween);
                }
            }

            private void OnDestroy() => tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.localPosition.x,
                p => target.localPosition = new Vector3(from + (endValue - from) * p, target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.localPosition.y,
                p => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * p, target.localPosition.z));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.one;
            return new Tweener(target, duration, () => from = target.localScale,
                p => target.localScale = from + (Vector3.one * endValue - from) * p);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) => Rotate(target, endValue, duration, true);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) => Rotate(target, endValue, duration, false);

        /// <summary>Each angle takes the shortest way.</summary>
        private static Tweener Rotate(Transform target, Vector3 endValue, float duration, bool local)
        {
            Vector3 from = Vector3.zero, by = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                from = (local ? target.localRotation : target.rotation).eulerAngles;
                by = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
            }, p =>
            {
                Quaternion q = Quaternion.Euler(from + by * p);
                if (local)
                    target.localRotation = q;
                else
                    target.rotation = q;
            });
        }

        private static float Shortest(float degrees)
        {
            degrees %= 360;
            return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees;
        }

        /// <summary>From the current local position through the points, at constant speed.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            Vector3[] points = new Vector3[path.Length + 1];
            float[] lengths = new float[points.Length];
            return new Tweener(target, duration, () =>
            {
                points[0] = target.localPosition;
                path.CopyTo(points, 1);
                for (int i = 1; i < points.Length; i++)
                    lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
            }, p =>
            {
                float d = p * lengths[lengths.Length - 1];
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < d)
                    i++;
                float segment = lengths[i] - lengths[i - 1];
                target.localPosition = segment > 0 ? points[i - 1] + (points[i] - points[i - 1]) * ((d - lengths[i - 1]) / segment) : points[i];
            });
        }
    }
}
