// Stand-in for Unity's coroutines (Coroutine, yield instructions and their scheduling); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Runs as a nested enumerator: it waits a frame at a time while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool done;
        // What it waits for: a frame number, a time (scaled), the end of the frame or another coroutine.
        internal int resumeFrame;
        internal double resumeTime = double.NegativeInfinity;
        internal bool endOfFrame;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Add(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines?.Remove(this);
        }

        bool Ready(bool atEndOfFrame)
        {
            if (endOfFrame != atEndOfFrame) return false;
            if (!(waitFor is null)) return waitFor.done;
            return Time.frameCount >= resumeFrame && Time.timeD >= resumeTime;
        }

        internal void Resume()
        {
            endOfFrame = false;
            waitFor = null;
            resumeFrame = 0;
            resumeTime = double.NegativeInfinity;
            while (!done)
            {
                IEnumerator top = stack[stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Host.LogException(owner.GetType().Name + "." + MethodName(routine), e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.RemoveAt(stack.Count - 1);
                    if (stack.Count == 0) Stop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        resumeTime = Time.timeD + w.seconds;
                        return;
                    // The coroutine resumes in the same frame once every LateUpdate has run,
                    // because Host.Step calls RunAll(true) at that point and nothing is rendered
                    // here; in Unity it resumes only after the frame's cameras and GUI have
                    // rendered.
                    case WaitForEndOfFrame _:
                        endOfFrame = true;
                        return;
                    case Coroutine other:
                        if (other.done) continue;
                        waitFor = other;
                        return;
                    case IEnumerator nested:
                        stack.Add(nested);
                        continue;
                    default:
                        // null and anything else: the next frame.
                        resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }

        static string MethodName(IEnumerator e)
        {
            string n = e.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        /// <summary>Resumes every coroutine whose wait is over (those started meanwhile wait their turn).</summary>
        internal static void RunAll(bool atEndOfFrame)
        {
            int n = running.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = running[i];
                if (!c.done && c.Ready(atEndOfFrame)) c.Resume();
            }
            running.RemoveAll(c => c.done);
        }

        /// <summary>Moves pending waits back when Host.Clear restarts the clock.</summary>
        internal static void ShiftClock(int frames, double seconds)
        {
            foreach (Coroutine c in running)
            {
                c.resumeFrame -= frames;
                c.resumeTime -= seconds;
            }
        }
    }
}
