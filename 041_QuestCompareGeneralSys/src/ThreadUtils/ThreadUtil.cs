/*
 * Queues a closure to the thread pool that calls the delegate late-bound with the captured
 * arguments; FireAndForget returns before it runs.
 */
#region Using Directives

using System;
using System.Threading;

#endregion


namespace Quest.Compare.General.Sys.ThreadUtils
{
    /// <summary>
    /// Runs a delegate on a pool thread without waiting for it.
    /// </summary>
    public static class ThreadUtil
    {
        public delegate void DelegateWrapper(Delegate d, object[] args);

        public static void FireAndForget(Delegate d, params object[] args)
        {
            DelegateWrapper wrapper = new DelegateWrapper(InvokeWrappedDelegate);
            ThreadPool.QueueUserWorkItem(delegate { wrapper(d, args); });
        }

        private static void InvokeWrappedDelegate(Delegate d, object[] args)
        {
            // Mismatched arguments or a throwing delegate fail on the pool thread and never reach
            // the caller.
            d.DynamicInvoke(args);
        }
    }
}
