/*
 * A SynchronizationContext for the main thread: Post from any thread queues the callback, and
 * Update (pumped by FenraTra every frame) runs everything queued, in order, on the thread that
 * calls it. The network channels post their reads and errors here, so sessions and handlers run
 * on the main thread.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PrireLor.Net
{
    public class OneThreadSynchronizationContext : SynchronizationContext
    {
        public static OneThreadSynchronizationContext Instance { get; } = new OneThreadSynchronizationContext();

        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public void Post(Action action)
        {
            queue.Enqueue(action);
        }

        /// <summary>
        /// A callback that throws is logged; the rest still run.
        /// </summary>
        public void Update()
        {
            Action action;
            while (queue.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    XDebug.LogError(e);
                }
            }
        }
    }
}
