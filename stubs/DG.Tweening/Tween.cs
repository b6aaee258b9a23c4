// Stand-in for DOTween (DG.Tweening): tweens, sequences and their frame loop; not DOTween's code.
// Tweens are advanced by UnityEngine.Host.Tick (dt * Time.timeScale), start on the frame after the one
// that made them, and are killed silently once the Unity object they drive is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    // Numbers as in DOTween's own enums (WaveData serializes an Ease).
    public enum Ease { Linear = 1, OutQuad = 6, OutBack = 27 }
    public enum LoopType { Restart = 0, Yoyo = 1 }
    public enum PathType { Linear = 0 }
    public enum PathMode { Full3D = 1, Sidescroller2D = 3 }
    public enum ScrambleMode { None = 0, Numerals = 4 }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        internal object target;          // what Kill(target) / DOKill match (SetTarget changes it)
        internal Object owner;           // the Unity object the tween drives; destroyed -> killed
        internal float duration, delay;  // with SetSpeedBased, duration holds the speed until startup
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool relative, speedBased, ignoreTimeScale;
        internal TweenCallback onComplete;
        internal bool killed, playing = true, startedUp;
        internal double elapsed;         // seconds since creation (delay included)
        int createdFrame;
        bool ticking;

        protected Tween()
        {
            createdFrame = Time.frameCount;
            DOTween.Add(this);
        }

        /// <summary>Captures start values; resolves relative ends and speed-based durations.</summary>
        internal abstract void Startup();

        /// <summary>Puts the tween at time t (0 .. duration * loops, delay excluded).</summary>
        internal abstract void Goto(double t);

        internal double LoopsSpan => loops < 0 ? double.PositiveInfinity : (double)duration * loops;

        internal void EnsureStarted()
        {
            if (startedUp) return;
            startedUp = true;
            Startup();
        }

        /// <summary>One frame for a tween that is not inside a sequence.</summary>
        internal void Update(float dt)
        {
            if (!playing) return;
            if (!ticking)
            {
                if (Time.frameCount == createdFrame) return;
                ticking = true;
            }
            elapsed += ignoreTimeScale ? dt : dt * Time.timeScale;
            if (elapsed < delay) return;
            EnsureStarted();
            double t = elapsed - delay, span = LoopsSpan;
            bool done = t >= span - 1e-5;
            Goto(done ? span : t);
            if (done) Complete();
        }

        void Complete()
        {
            killed = true;
            onComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete)
            {
                EnsureStarted();
                if (loops > 0) Goto(LoopsSpan);
                Complete();
            }
            killed = true;
        }

        /// <summary>Back to the start values, paused.</summary>
        internal void Rewind(bool includeDelay)
        {
            playing = false;
            elapsed = includeDelay ? 0 : delay;
            if (startedUp) Goto(0);
        }

        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (killed) return;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            Rewind(includeDelay);
            playing = true;
        }

        internal bool DrivesDestroyed() => !(owner is null) && owner == null;

        internal static float Evaluate(Ease ease, float f)
        {
            switch (ease)
            {
                case Ease.Linear: return f;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    f -= 1;
                    return f * f * ((s + 1) * f + s) + 1;
                default: return -f * (f - 2); // OutQuad, DOTween's default
            }
        }

        /// <summary>Loop index and the eased fraction (0..1 forward, reversed on Yoyo's odd loops) at time t.</summary>
        internal float LoopFraction(double t, out long index)
        {
            double frac;
            if (duration <= 0)
            {
                index = loops > 0 ? loops - 1 : 0;
                frac = 1;
            }
            else
            {
                index = (long)Math.Floor(t / duration);
                if (loops > 0 && index >= loops) index = loops - 1;
                frac = Math.Clamp((t - index * (double)duration) / duration, 0, 1);
            }
            if (loopType == LoopType.Yoyo && index % 2 == 1) frac = 1 - frac;
            return Evaluate(ease, (float)frac);
        }
    }

    /// <summary>A tween of one value from a start to an end.</summary>
    public abstract class Tweener : Tween
    {
        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            SetStart(newStartValue);
            return Changed(newDuration);
        }

        public Tweener ChangeEndValue(object newEndValue, float newDuration = -1)
        {
            SetEnd(newEndValue);
            return Changed(newDuration);
        }

        internal abstract void SetStart(object value);
        internal abstract void SetEnd(object value);
        internal abstract void Apply(float f);

        // DOTween rewinds a changed tween without pausing it.
        Tweener Changed(float newDuration)
        {
            if (newDuration > 0) duration = newDuration;
            bool wasPlaying = playing;
            Rewind(true);
            playing = wasPlaying;
            return this;
        }

        internal override void Goto(double t) => Apply(LoopFraction(t, out _));
    }

    /// <summary>Tweener over a value of type T read and written through delegates.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly Func<T, T, float> distance;
        T start, end, endGiven;
        bool startGiven;

        internal ValueTweener(Object owner, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add = null, Func<T, T, float> distance = null)
        {
            target = this.owner = owner;
            this.getter = getter;
            this.setter = setter;
            endGiven = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            this.distance = distance;
        }

        internal ValueTweener<T> From(T startValue)
        {
            start = startValue;
            startGiven = true;
            return this;
        }

        internal override void Startup()
        {
            if (!startGiven) start = getter();
            end = relative && add != null ? add(start, endGiven) : endGiven;
            if (speedBased && distance != null) duration = duration > 0 ? distance(start, end) / duration : 0;
        }

        internal override void Apply(float f) => setter(lerp(start, end, f));

        internal override void SetStart(object value)
        {
            start = (T)value;
            startGiven = true;
        }

        internal override void SetEnd(object value)
        {
            endGiven = (T)value;
            if (startedUp) end = relative && add != null ? add(start, endGiven) : endGiven;
        }
    }

    /// <summary>Moves a transform through waypoints (from where it stands at startup), at even speed along the path.</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly Transform transform;
        Vector3[] waypoints;
        Vector3 startPos;
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> lengths = new List<float>(); // cumulative length at each point

        internal PathTweener(Transform transform, Vector3[] waypoints, float duration)
        {
            target = owner = this.transform = transform;
            this.waypoints = waypoints;
            this.duration = duration;
        }

        internal override void Startup()
        {
            startPos = transform.position;
            Build();
            if (speedBased) duration = duration > 0 ? lengths[lengths.Count - 1] / duration : 0;
        }

        void Build()
        {
            points.Clear();
            points.Add(startPos);
            points.AddRange(waypoints);
            lengths.Clear();
            float sum = 0;
            for (int i = 0; i < points.Count; i++)
            {
                if (i > 0) sum += (points[i] - points[i - 1]).magnitude;
                lengths.Add(sum);
            }
        }

        internal override void Apply(float f)
        {
            float d = Math.Clamp(f, 0f, 1f) * lengths[lengths.Count - 1];
            int i = 1;
            while (i < points.Count - 1 && lengths[i] < d) i++;
            if (points.Count == 1)
            {
                transform.position = points[0];
                return;
            }
            float seg = lengths[i] - lengths[i - 1];
            float u = seg > 0 ? (d - lengths[i - 1]) / seg : 1;
            transform.position = points[i - 1] + (points[i] - points[i - 1]) * u;
        }

        // For a path both the start and the end value are its waypoints: either change replaces them.
        internal override void SetStart(object value) => SetEnd(value);

        internal override void SetEnd(object value)
        {
            waypoints = (Vector3[])value;
            if (startedUp) Build();
        }
    }

    /// <summary>Tweens played one after another (Append), with its own delay, loops and ease.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        readonly List<double> starts = new List<double>();
        double lastS;
        long lastIndex;

        internal Sequence()
        {
            ease = Ease.Linear;
            target = null;
        }

        internal void Add(Tween t)
        {
            DOTween.Remove(t);
            children.Add(t);
        }

        internal override void Startup()
        {
            double cursor = 0;
            foreach (Tween t in children)
            {
                starts.Add(cursor);
                cursor += t.delay + t.duration * Math.Max(t.loops, 1);
            }
            duration = (float)cursor;
        }

        double Span(int i) => children[i].delay + children[i].duration * Math.Max(children[i].loops, 1);

        internal override void Goto(double t)
        {
            float f = LoopFraction(t, out long index);
            double s = duration * f;
            for (; lastIndex < index; lastIndex++)
            {
                double end = loopType == LoopType.Yoyo && lastIndex % 2 == 1 ? 0 : duration;
                Run(lastS, end);
                lastS = end;
                if (loopType == LoopType.Restart)
                {
                    Run(duration, 0);
                    lastS = 0;
                }
            }
            if (index < lastIndex) // rewound
            {
                Run(lastS, 0);
                lastS = 0;
                lastIndex = 0;
            }
            Run(lastS, s);
            lastS = s;
        }

        /// <summary>Moves the sequence's time from a to b: children reached are put at their own time, in play order.</summary>
        void Run(double a, double b)
        {
            if (b >= a)
            {
                for (int i = 0; i < children.Count; i++)
                    if (starts[i] <= b && starts[i] + Span(i) >= a) GotoChild(i, b - starts[i]);
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                    if (starts[i] <= a && starts[i] + Span(i) >= b && children[i].startedUp) GotoChild(i, b - starts[i]);
            }
        }

        void GotoChild(int i, double local)
        {
            Tween c = children[i];
            if (local < c.delay && !c.startedUp) return;
            c.EnsureStarted();
            c.Goto(Math.Clamp(local - c.delay, 0, c.duration * Math.Max(c.loops, 1)));
        }

        internal bool DrivesDestroyedChild()
        {
            foreach (Tween t in children)
                if (t.DrivesDestroyed()) return true;
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static readonly System.Random random = new System.Random();

        static DOTween()
        {
            Host.Tick += Update;
        }

        internal static void Add(Tween t) => active.Add(t);
        internal static void Remove(Tween t) => active.Remove(t);
        internal static float RandomRange(float a, float b) => a + (float)random.NextDouble() * (b - a);

        static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed) continue;
                if (t.DrivesDestroyed() || (t is Sequence s && s.DrivesDestroyedChild()))
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    t.Update(dt);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogError("DOTween: " + e);
                }
            }
            active.RemoveAll(t => t.killed);
        }

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Only a tween's target is compared, by reference; DOTween's Kill also matches the id set
        /// with SetId.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (!t.killed && ReferenceEquals(t.target, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new ValueTweener<float>(null, null, v => onVirtualUpdate(v), to, duration, Lerp.Float).From(from);
        }

        // As in DOTween, a delayed call ignores Time.timeScale unless told otherwise.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = new Sequence { delay = delay, onComplete = callback, ignoreTimeScale = ignoreTimeScale };
            return s;
        }
    }
}
