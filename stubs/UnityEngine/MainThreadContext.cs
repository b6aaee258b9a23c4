// Stand-in for Unity's main-thread SynchronizationContext; not Unity's code. What async code posts to the
// main thread (continuations, the exception of an async void method) runs in the next frame, and an
// exception there is printed as an error line while the game goes on, as Unity does.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class MainThreadContext : SynchronizationContext
    {
        static readonly MainThreadContext instance = new MainThreadContext();
        readonly Queue<(SendOrPostCallback callback, object state)> posted = new Queue<(SendOrPostCallback, object)>();

        /// <summary>Makes it the context of the thread that builds the scene, unless that thread has one (a test runner's).</summary>
        internal static void Install()
        {
            if (Current == null) SetSynchronizationContext(instance);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (posted) posted.Enqueue((d, state));
        }

        public override void Send(SendOrPostCallback d, object state) => d(state);

        /// <summary>Runs what was posted before this frame.</summary>
        internal static void RunPosted()
        {
            int count;
            lock (instance.posted) count = instance.posted.Count;
            for (int i = 0; i < count; i++)
            {
                (SendOrPostCallback callback, object state) item;
                lock (instance.posted) item = instance.posted.Dequeue();
                try { item.callback(item.state); }
                catch (Exception e) { Host.LogException("async", e); }
            }
        }
    }
}
