/*
 * Keeps one process-wide list of registered MemorizableObject instances and clears all of them on
 * request. Lock and Unlock nest through a counter. A Clear requested while the counter is above
 * zero is remembered and carried out when the last Unlock brings it back to zero.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.Memorizing
{
    public sealed class MemorizeManager
    {
        public static readonly MemorizeManager Instance = new MemorizeManager();

        private readonly List<MemorizableObject> m_list;
        private Int32 m_lock;
        private Boolean m_suspendedClear;

        public static void ClearCaches()
        {
            Instance.Clear();
        }

        private MemorizeManager()
        {
            m_list = new List<MemorizableObject>();
        }

        public void Clear()
        {
            if (m_lock != 0)
            {
                m_suspendedClear = true;
                return;
            }
            ClearObjects();
        }

        public void Lock()
        {
            m_lock++;
        }

        public void Unlock()
        {
            m_lock--;
            // Example: Lock, Lock, Clear (deferred), Unlock (count 1, nothing happens), Unlock
            // (count 0, every object is cleared).
            if (m_lock == 0)
            {
                if (m_suspendedClear)
                {
                    ClearObjects();
                }
            }
        }

        internal void Register(MemorizableObject obj)
        {
            m_list.Add(obj);
        }

        private void ClearObjects()
        {
            foreach (var obj in m_list)
            {
                obj.Clear();
            }
            // Resetting the flag stops a later Unlock from clearing again when no new Clear was
            // requested.
            m_suspendedClear = false;
        }
    }
}
