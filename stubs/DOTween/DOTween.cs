// Stand-in for DOTween (DG.Tweening): a small tween engine on the engine stand-in's frame loop.
// The DO* extensions the game calls, Sequence (Append, Insert, AppendInterval, AppendCallback,
// InsertCallback), the eases it names, loops (Restart, Yoyo, Incremental), SetUpdate(true) on
// unscaled time, OnComplete, OnWaypointChange, SetAutoKill, Pause/Play and DOKill. Start values are
// taken when a tween first runs; callbacks fire when their time is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Unset, Linear, OutQuad, OutSine, OutCubic, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, autoKill = true, playing = true, killed, done, nested;
        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypoint;
        internal object target;

        public void Pause() => playing = false;
        public void Play() => playing = true;
        public void Kill() => killed = true;

        internal static float Eval(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.OutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                    {
                        float s2 = s * 1.525f, u = t * 2;
                        if (u < 1) return 0.5f * (u * u * ((s2 + 1) * u - s2));
                        u -= 2;
                        return 0.5f * (u * u * ((s2 + 1) * u + s2) + 2);
                    }
                default: return t * (2 - t);
            }
        }

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        // Moves the tween on by dt; false once it is finished.
        internal void Advance(float dt)
        {
            if (done) return;
            elapsed += dt;
            float total = loops < 0 ? float.MaxValue : duration * loops;
            bool finished = elapsed >= total;
            if (finished) elapsed = total;
            if (duration <= 0) { Goto(0, 1); }
            else
            {
                int loop = Math.Min((int)(elapsed / duration), loops < 0 ? int.MaxValue : loops - 1);
                float p = (elapsed - loop * duration) / duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
                Goto(loop, p);
            }
            if (finished)
            {
                done = true;
                onComplete?.Invoke();
            }
        }

        internal abstract void Goto(int loop, float position);
    }

    public sealed class Tweener : Tween
    {
        bool started;
        int lastLoop;
        internal Action begin;
        internal Action<float> apply;
        internal Action nextLoop;

        internal override void Goto(int loop, float position)
        {
            if (TargetGone) { killed = true; return; }
            if (!started) { started = true; begin?.Invoke(); }
            for (; lastLoop < loop; lastLoop++)
                if (loopType == LoopType.Incremental) { apply(1); nextLoop?.Invoke(); }
            apply(Eval(ease, position));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float last = -1;

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            items.Add((atPosition, t, null));
            duration = Math.Max(duration, atPosition + t.duration * Math.Max(1, t.loops));
            return this;
        }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add((atPosition, null, callback));
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void Goto(int loop, float position)
        {
            float now = duration * Eval(ease, position);
            if (position >= 1) now = duration;
            foreach (var (at, tween, callback) in items.ToList())
            {
                if (killed) return;
                if (callback != null)
                {
                    if (at > last && at <= now) callback();
                    continue;
                }
                if (now < at || tween.done || tween.killed) continue;
                tween.Advance(now - at - tween.elapsed);
            }
            last = now;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence { ease = Ease.Linear });

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        // Called by the engine stand-in once a frame with the scaled and unscaled frame times.
        public static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.nested || t.killed) continue;
                if (t.playing && !t.done) t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime);
            }
            tweens.RemoveAll(t => t.nested || t.killed || t.done && t.autoKill);
        }

        public static void KillAll() => tweens.Clear();

        // complete: the tween first jumps to its end and calls OnComplete.
        internal static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.Where(t => !t.nested && ReferenceEquals(t.target, target)).ToList())
            {
                if (complete) t.Advance(float.MaxValue);
                t.killed = true;
                n++;
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { t.onWaypoint = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Action begin, Action<float> apply, Action nextLoop = null) =>
            DOTween.Add(new Tweener { target = target, duration = duration, begin = begin, apply = apply, nextLoop = nextLoop });

        static Tweener Vector(Transform t, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 from = default, to = default;
            return To(t, duration, () => { from = get(); to = end(from); }, p => set(Vector3.LerpUnclamped(from, to, p)),
                () => { var d = to - from; from = to; to += d; });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, () => t.localScale, v => t.localScale = v, _ => endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, () => t.localPosition, v => t.localPosition = v, _ => endValue, duration);
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, () => t.position, v => t.position = v, _ => endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Vector(t, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), f => new Vector3(f.x, endValue, f.z), duration);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), from =>
            {
                // WorldAxisAdd is handled the same as LocalAxisAdd here, adding endValue to the
                // local Euler angles, whereas DOTween rotates by it around the world axes.
                if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) return from + endValue;
                if (mode == RotateMode.FastBeyond360) return endValue;
                return from + new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
            }, duration);
        }
        static float Shortest(float d) { d %= 360; if (d > 180) d -= 360; else if (d < -180) d += 360; return d; }

        // Blendable tweens add their change since the last step, so several can act together.
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return To(t, duration, null, p => { var v = byValue * p; t.localPosition += v - applied; applied = v; }, () => applied -= byValue);
        }
        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return To(t, duration, null, p => { var v = byValue * p; t.rotation = Quaternion.Euler(v - applied) * t.rotation; applied = v; }, () => applied -= byValue);
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            float from = 0;
            // No next-loop step is passed, so with LoopType.Incremental this fade restarts from
            // its first alpha on every loop. DOTween instead moves each loop on by the full
            // change.
            return To(g, duration, () => from = g.alpha, p => g.alpha = from + (endValue - from) * p);
        }

        // Moves along the waypoints (from the current position), evenly by length; the waypoint
        // callback gets the index of each waypoint reached.
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Tweener tw = null;
            var points = new List<Vector3>();
            float[] at = null;
            int reached = -1;
            // pathType, pathMode, resolution and gizmoColor are ignored, and the path is always
            // straight segments between the points. DOTween instead draws a CatmullRom path as a
            // curve through them.
            tw = To(t, duration, () =>
            {
                points.Add(t.localPosition);
                points.AddRange(path);
                at = new float[points.Count];
                for (int i = 1; i < points.Count; i++) at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }, p =>
            {
                float d = p * at[at.Length - 1];
                int i = 1;
                while (i < at.Length - 1 && at[i] < d) i++;
                float seg = at[i] - at[i - 1];
                t.localPosition = Vector3.LerpUnclamped(points[i - 1], points[i], seg <= 0 ? 1 : (d - at[i - 1]) / seg);
                int wp = at[i] <= d ? i : i - 1;
                while (reached < wp) { reached++; tw.onWaypoint?.Invoke(reached); }
            });
            return tw;
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
