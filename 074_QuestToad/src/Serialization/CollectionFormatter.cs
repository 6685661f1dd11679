/*
 * Writes a collection as a null flag from ClassFormatter, then its item count, then each item
 * through the item formatter. Reading builds a new collection and adds that many items in stream
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Quest.Toad.Serialization
{
    /// <summary>
    /// Writes the item count and then each item with the item formatter; reading fills a new
    /// collection in the same order.
    /// </summary>
    public class CollectionFormatter<TCollection, TItem> : ClassFormatter<TCollection>
        where TCollection : class, ICollection<TItem>, new()
    {
        private readonly Formatter<TItem> m_formatter;

        public CollectionFormatter(Formatter<TItem> formatter)
        {
            if (formatter == null)
                throw new ArgumentNullException("formatter");
            m_formatter = formatter;
        }

        protected override void SerializeNotNullTo(TCollection value, BinaryWriter writer)
        {
            // The count goes first so the reader knows how many items follow; a three-item list
            // writes 3, then three items.
            writer.Write(value.Count);
            foreach (TItem item in value)
                m_formatter.SerializeTo(item, writer);
        }

        protected override TCollection DeserializeNotNullFrom(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            // A count of zero returns this fresh empty collection.
            TCollection ret = new TCollection();
            for (int i = 0; i < count; ++i)
                ret.Add(m_formatter.DeserializeFrom(reader));
            return ret;
        }
    }
}
