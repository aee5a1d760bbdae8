using System;
using System.Collections.Generic;
using System.Threading;
using OpenTK.Graphics;

namespace Impression
{
    /// <summary>
    /// Runs the framework's per-frame work on the thread that owns the graphics context.
    /// </summary>
    public static class FrameworkDispatcher
    {
        static readonly Queue<Action> _queue = new Queue<Action>();

        /// <summary>
        /// Raised once a frame by Update.
        /// </summary>
        public static event Action OnUpdate;

        /// <summary>
        /// Raised once when the game exits.
        /// </summary>
        public static event Action OnShutdown;

        /// <summary>
        /// Raises OnUpdate, then runs the actions that Invoke queued from other threads.
        /// </summary>
        public static void Update()
        {
            if (OnUpdate != null)
                OnUpdate();

            while (true)
            {
                Action action;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                        break;
                    action = _queue.Dequeue();
                }
                action();
            }
        }

        /// <summary>
        /// Runs the action at once on a thread with a current graphics context; from any other
        /// thread it is queued for the next Update, and this call waits until it has run.
        /// </summary>
        public static void Invoke(Action action)
        {
            if (GraphicsContext.CurrentContext != null)
            {
                action();
                return;
            }

            using (var done = new ManualResetEvent(false))
            {
                lock (_queue)
                {
                    _queue.Enqueue(() =>
                    {
                        try { action(); }
                        finally { done.Set(); }
                    });
                }
                done.WaitOne();
            }
        }

        internal static void Shutdown()
        {
            if (OnShutdown != null)
                OnShutdown();
        }
    }
}
