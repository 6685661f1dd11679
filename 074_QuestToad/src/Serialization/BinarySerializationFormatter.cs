/*
 * Writes a value of T as a boolean null flag followed, only when the value is not null, by its
 * BinaryFormatter payload on the writer's underlying stream. Reading consumes the same flag first
 * and either deserializes the payload or returns the default value, so both methods must see the
 * same layout.
 */
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace Quest.Toad.Serialization
{
    public sealed class BinarySerializationFormatter<T> : Formatter<T>
    {
        public BinarySerializationFormatter() : this(null) { }

        public BinarySerializationFormatter(BinaryFormatter formatter)
        {
            // With no formatter supplied, one is built with the project's filtering binder over a
            // lazy type binder.
            m_formatter = formatter ?? new BinaryFormatter { Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new Util.LazyTypeBinder()) };
            // Simple assembly style omits version details from type names; it is set on a supplied
            // formatter as well.
            m_formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
        }

        public override void SerializeTo(T value, BinaryWriter writer)
        {
            bool isNull = Equals(value, null);
            // The flag comes before any payload; DeserializeFrom reads it first.
            writer.Write(isNull);
            if (!isNull)
            {
                m_formatter.Serialize(writer.BaseStream, value);
            }
        }

        public override T DeserializeFrom(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
            {
                return ((T)m_formatter.Deserialize(reader.BaseStream));
            }
            // A true flag means nothing follows, so default(T) is returned.
            return (default(T));
        }
        private readonly BinaryFormatter m_formatter;
    }

}
