using System;
using System.Threading;
using System.Windows.Forms;

namespace Quest.Toad.Processing
{
    /// <summary>
    /// Exclusive locks on shared objects, taken and given back in pairs by the same thread.
    /// </summary>
    public static class Lock
    {
        /// <summary>
        /// Waits for the lock. On the main window's thread the window's messages are served while
        /// waiting, so a background holder that calls into the window (Invoke) can finish and give
        /// the lock back.
        /// </summary>
        public static void Acquire(object syncObject)
        {
            Form main = Plugin.Plugin.MainForm != null ? Plugin.Plugin.MainForm.GetForm() : null;
            if (main == null || !main.Created || main.InvokeRequired)
            {
                Monitor.Enter(syncObject);
                return;
            }
            while (!Monitor.TryEnter(syncObject, 50))
                Application.DoEvents();
        }

        /// <summary>
        /// Takes the lock only when it is free; true when taken.
        /// </summary>
        public static bool TryEnter(object syncObject)
        {
            return Monitor.TryEnter(syncObject);
        }

        public static void Release(object syncObject)
        {
            Monitor.Exit(syncObject);
        }
    }
}
