/*
 * Dispatches Windows Forms UI-thread exceptions through a stack of registered handlers. The first
 * push subscribes one static listener to Application.ThreadException, and pushes and pops change
 * the shared list under its lock. When an exception arrives, the list is copied and walked from
 * the newest handler down. Each handler decides whether the next older one also sees the
 * exception.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    /// <summary>
    /// A stack of handlers for UI-thread exceptions (Application.ThreadException), newest first.
    /// NEXT_HANDLER passes the exception on, REPROCESS ends handling, Exit ends the application.
    /// </summary>
    public static class GlobalExceptionHandler
    {
        public enum Result { Exit, NEXT_HANDLER, REPROCESS }

        public delegate Result ThdExcHandler(object sender, ThreadExceptionEventArgs e);

        /// <summary>
        /// Oldest handler first, so index Count-1 is the newest. Pop and dispatch both work from
        /// the end.
        /// </summary>
        private static readonly List<ThdExcHandler> s_Handlers = new List<ThdExcHandler>();
        private static bool s_Hooked;

        public static void PushThdExcHandler(ThdExcHandler handler)
        {
            lock (s_Handlers)
            {
                // The flag keeps the listener subscribed exactly once, however many handlers are
                // pushed.
                if (!s_Hooked)
                {
                    Application.ThreadException += OnThreadException;
                    s_Hooked = true;
                }
                s_Handlers.Add(handler);
            }
        }

        /// <summary>Removes the most recent handler equal to the given one.</summary>
        public static void PopThdExcHandler(ThdExcHandler handler)
        {
            lock (s_Handlers)
            {
                // LastIndexOf compares delegates by equality, so a delegate pushed twice needs two
                // pops. A handler that was never pushed is ignored.
                int i = s_Handlers.LastIndexOf(handler);
                if (i >= 0)
                    s_Handlers.RemoveAt(i);
            }
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ThdExcHandler[] handlers;
            // Handlers run on a copy taken under the lock, so a handler may push or pop without
            // disturbing this loop.
            lock (s_Handlers)
                handlers = s_Handlers.ToArray();
            // If every handler returns NEXT_HANDLER, or none is registered, the loop ends and
            // nothing more is done with the exception here.
            for (int i = handlers.Length - 1; i >= 0; i--)
            {
                Result r = handlers[i](sender, e);
                if (r == Result.REPROCESS)
                    return;
                if (r == Result.Exit)
                {
                    Application.Exit();
                    return;
                }
            }
        }
    }
}
