// Stand-in for DOTween (DG.Tweening): the transform tweens, eases and callbacks the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutCubic }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal Component target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal static readonly List<Tween> active = new List<Tween>();
        static TweenRunner runner;

        internal static T Start<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            active.Add(tween);
            return tween;
        }

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Jumps to the end, removes the tween and calls OnComplete.</summary>
        internal void Finish()
        {
            active.Remove(this);
            apply(1);
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
    }

    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in Tween.active.ToArray())
            {
                if (!Tween.active.Contains(t))
                {
                    continue;
                }
                if (t.target == null)
                {
                    // As DOTween's safe mode: a destroyed target kills its tweens silently.
                    Tween.active.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                if (t.elapsed >= t.duration)
                {
                    t.Finish();
                }
                else
                {
                    t.apply(t.Eased(t.elapsed / t.duration));
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        static float ShortDelta(float from, float to)
        {
            float d = ((to - from) % 360 + 360) % 360;
            return d > 180 ? d - 360 : d;
        }

        /// <summary>Fast takes the shortest turn on each axis; FastBeyond360 turns the full given angle.</summary>
        static Tweener Rotate(Transform t, Vector3 end, float duration, RotateMode mode, bool local)
        {
            Vector3 start = local ? t.localEulerAngles : t.eulerAngles;
            Vector3 to = mode == RotateMode.FastBeyond360 ? end
                : new Vector3(start.x + ShortDelta(start.x, end.x), start.y + ShortDelta(start.y, end.y), start.z + ShortDelta(start.z, end.z));
            Tweener tw = new Tweener { target = t, duration = duration };
            tw.apply = e =>
            {
                Vector3 v = e >= 1 ? end : Lerp(start, to, e);
                if (local)
                {
                    t.localEulerAngles = v;
                }
                else
                {
                    t.eulerAngles = v;
                }
            };
            return Tween.Start(tw);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            Tweener tw = new Tweener { target = target, duration = duration };
            // snapping is ignored in this stub, unlike DOTween, which rounds the tweened position
            // to whole numbers when it is true.
            tw.apply = e => target.localPosition = Lerp(start, endValue, e);
            return Tween.Start(tw);
        }

        /// <summary>Kills the tweens of this target; with complete they first jump to their end and call OnComplete.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> mine = Tween.active.FindAll(t => ReferenceEquals(t.target, target));
            foreach (Tween t in mine)
            {
                if (complete)
                {
                    t.Finish();
                }
                else
                {
                    Tween.active.Remove(t);
                }
            }
            return mine.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
