// Stand-in for DOTween (DG.Tweening). Not DOTween: tweens, sequences and delayed calls that move
// their values over the engine stand-in's frames, with delays, loops, eases and callbacks; only the
// members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, InCirc, InBack, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal object target;
        internal bool started, playing = true, killed, completed;
        internal Sequence parent;

        protected Tween() { DOTween.Add(this); }

        internal float Full => loops < 0 ? float.MaxValue : duration * loops;
        internal float Span => delay + Full;

        internal virtual void Begin() { }
        internal abstract void Goto(float position);

        internal void Start()
        {
            if (started) return;
            started = true;
            Begin();
            onStart?.Invoke();
        }

        internal float Progress(float position)
        {
            if (duration <= 0) return 1;
            int loop = (int)Math.Floor(position / duration);
            float local = position - loop * duration;
            if (loops >= 0 && position >= Full) { loop = loops - 1; local = duration; }
            float f = local / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            return f;
        }

        /// <summary>Moves a root tween on by <paramref name="dt"/> seconds.</summary>
        internal void Advance(float dt)
        {
            if (killed || !playing) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            elapsed += dt;
            if (elapsed < delay) return;
            Start();
            float p = elapsed - delay;
            bool done = loops >= 0 && p >= Full;
            Goto(done ? Full : p);
            onUpdate?.Invoke();
            if (done) Complete();
        }

        internal void Complete()
        {
            if (completed) return;
            completed = true;
            killed = parent == null;
            onComplete?.Invoke();
        }

        internal static float Eased(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { var u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
                    if (t < 2.5 / 2.75) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + .984375f;
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;
        internal Tweener(float duration, Action begin, Action<float> apply) { this.duration = duration; this.begin = begin; this.apply = apply; }
        internal override void Begin() => begin?.Invoke();
        internal override void Goto(float position) => apply?.Invoke(Eased(ease, Progress(position)));
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        internal float lastAt;
        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween t)
        {
            DOTween.active.Remove(t);
            t.parent = this;
            items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.Span);
        }

        internal override void Goto(float position)
        {
            foreach (var it in items.ToList())
            {
                var t = it.Value;
                float local = position - it.Key - t.delay;
                if (local < 0 || t.completed || t.killed) continue;
                if (t.target is UnityEngine.Object o && !o) { t.killed = true; continue; }
                t.Start();
                bool done = t.loops >= 0 && (local >= t.Full || position >= duration);
                t.Goto(done ? t.Full : local);
                t.onUpdate?.Invoke();
                if (done) t.Complete();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.AddFrameHook(() => Update(Time.deltaTime));
                Engine.ResetHooks.Add(() => active.Clear());
            }
            active.Add(t);
        }

        public static void Update(float dt)
        {
            foreach (var t in active.ToList())
            {
                try { t.Advance(dt); }
                catch (Exception e) { t.killed = true; Engine.LogError(e); }
            }
            active.RemoveAll(t => t.killed);
        }


        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(duration, () => from = getter(), f => setter(from + (endValue - from) * f));
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(duration, () => from = getter(), f => setter((int)Math.Round(from + (endValue - from) * f)));
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(duration, () => from = getter(), f => setter(Vector3.LerpUnclamped(from, endValue, f)));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            var list = active.Where(t => !t.killed && t.target != null && (ReferenceEquals(t.target, targetOrId) || t.target.Equals(targetOrId))).ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }

        /// <summary>
        /// In this stub this does nothing, unlike DOTween, which sizes its tween pools to these
        /// capacities.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// In this stub ignoreTimeScale is ignored: the delay counts Time.deltaTime, so it follows
        /// Time.timeScale, unlike DOTween, which by default runs the delayed call on unscaled time.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Tweener(delay, null, null) { ease = Ease.Linear }.OnComplete(callback);
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete && !t.completed)
            {
                t.Start();
                t.Goto(t.loops < 0 ? t.duration : t.Full);
                t.Complete();
            }
            t.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.lastAt = s.duration; s.Add(s.duration, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.lastAt, t); return s; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            if (t.parent != null) t.parent.duration = Math.Max(t.parent.duration, t.parent.items.First(i => i.Value == t).Key + t.Span);
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener On(Tweener t, object target) { t.target = target; return t; }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            On(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        /// <summary>
        /// In this stub snapping is ignored here and in the other move shortcuts, unlike DOTween,
        /// which rounds the values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration), target);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration), target);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration), target);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, endValue, duration), target);
        /// <summary>
        /// In this stub the Euler angles are lerped component by component, so going from 350 to 10
        /// degrees turns 340 degrees the long way, unlike DOTween's RotateMode.Fast, which takes
        /// the 20-degree shortest way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            On(DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration), target);
        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            return On(new Tweener(duration, () => from = target.rotation, f => target.rotation = Quaternion.Lerp(from, endValue, f)), target);
        }
        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            return On(new Tweener(duration, () => from = target.localRotation, f => target.localRotation = Quaternion.Lerp(from, endValue, f)), target);
        }
        /// <summary>
        /// In this stub the shake circles vibrato times along a fixed sine and cosine path and
        /// ignores randomness and snapping, unlike DOTween, which shakes in random directions.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            return On(new Tweener(duration, () => from = target.localPosition,
                f => target.localPosition = f >= 1 ? from : from + new Vector3((float)Math.Sin(f * vibrato * Math.PI * 2), (float)Math.Cos(f * vibrato * Math.PI * 2), 0) * strength * (fadeOut ? 1 - f : 1))
            { ease = Ease.Linear }, target);
        }
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            var jump = new Tweener(duration, () => from = target.localPosition, f =>
            {
                var p = Vector3.LerpUnclamped(from, endValue, f);
                p.y += jumpPower * (float)Math.Abs(Math.Sin(f * Math.PI * Math.Max(1, numJumps)));
                target.localPosition = p;
            }) { ease = Ease.Linear, target = target };
            var s = DOTween.Sequence().Append(jump);
            s.target = target;
            return s;
        }
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3 from = Vector3.zero;
            return On(new Tweener(duration, () => from = target.position, f =>
            {
                var pts = new List<Vector3> { from }; pts.AddRange(path);
                float seg = f * (pts.Count - 1);
                int i = Math.Min((int)seg, pts.Count - 2);
                target.position = pts.Count < 2 ? from : Vector3.LerpUnclamped(pts[i], pts[i + 1], seg - i);
            }), target);
        }
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            Tweener t = DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
            t.target = target;
            return t;
        }
    }
}
