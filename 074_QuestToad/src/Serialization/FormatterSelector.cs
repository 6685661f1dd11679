/*
 * Base for polymorphic class formatting. Each non-null value is written as a selector index
 * followed by a body. On reading, the index comes back first and tells the derived class how to
 * read the rest. The index uses whatever formatter the registry returns for TIndex.
 */
using System.IO;

namespace Quest.Toad.Serialization
{
    public abstract class FormatterSelector<TIndex, T> : ClassFormatter<T>
        where T : class
    {
        protected abstract T Deserialize(TIndex index, BinaryReader reader);
        protected abstract TIndex GetSelectorIndex(T value);
        protected abstract void Serialize(T value, BinaryWriter writer);

        /// <summary>
        /// Sealed so derived classes cannot change the order of index before body that reading
        /// depends on.
        /// </summary>
        protected sealed override void SerializeNotNullTo(T value, BinaryWriter writer)
        {
            TIndex index = GetSelectorIndex(value);
            m_indexFormatter.SerializeTo(index, writer);
            Serialize(value, writer);
        }

        protected sealed override T DeserializeNotNullFrom(BinaryReader reader)
        {
            TIndex index = m_indexFormatter.DeserializeFrom(reader);
            return (Deserialize(index, reader));
        }

        private readonly Formatter<TIndex> m_indexFormatter = Formatters.GetFormatter<TIndex>();
    }
}
