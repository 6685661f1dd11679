using System;
using System.Collections.Generic;

namespace Quest.Toad.Memorizing
{
    /// <summary>
    /// Keeps one value per key, made by the factory the first time the key is asked for. A factory
    /// that throws leaves nothing stored, so the next call tries again.
    /// </summary>
    public sealed class ObjectCache<TKey, TValue>
    {
        private readonly Func<TKey, TValue> m_factory;
        private readonly Dictionary<TKey, TValue> m_values = new Dictionary<TKey, TValue>();

        public ObjectCache(Func<TKey, TValue> factory)
        {
            if (factory == null)
                throw new ArgumentNullException("factory");
            m_factory = factory;
        }

        public TValue GetValue(TKey key)
        {
            lock (m_values)
            {
                TValue value;
                if (!m_values.TryGetValue(key, out value))
                {
                    value = m_factory(key);
                    m_values.Add(key, value);
                }
                return value;
            }
        }
    }
}
