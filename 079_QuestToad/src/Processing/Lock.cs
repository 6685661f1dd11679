using System;
using System.Threading;

namespace Quest.Toad.Processing
{
    /// <summary>
    /// Exclusive locks on shared objects, taken and given back in pairs by the same thread.
    /// </summary>
    public static class Lock
    {
        public static void Acquire(object syncObject)
        {
            Monitor.Enter(syncObject);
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
