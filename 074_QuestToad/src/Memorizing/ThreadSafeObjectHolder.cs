using System;

namespace Quest.Toad.Memorizing
{
    /// <summary>
    /// Makes its object on the first read of Value, once, whichever thread reads first; later
    /// reads return the same object.
    /// </summary>
    public sealed class ThreadSafeObjectHolder<T>
    {
        private readonly Func<T> m_factory;
        private readonly object m_syncRoot = new object();
        private volatile bool m_created;
        private T m_value;

        public ThreadSafeObjectHolder(Func<T> factory)
        {
            if (factory == null)
                throw new ArgumentNullException("factory");
            m_factory = factory;
        }

        public T Value
        {
            get
            {
                if (!m_created)
                {
                    lock (m_syncRoot)
                    {
                        if (!m_created)
                        {
                            m_value = m_factory();
                            m_created = true;
                        }
                    }
                }
                return m_value;
            }
        }
    }
}
