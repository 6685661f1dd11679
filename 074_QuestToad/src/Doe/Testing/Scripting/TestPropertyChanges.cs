using System;
using System.IO;

using Quest.Toad.Serialization;

namespace Quest.Toad.Doe.Testing.Scripting
{
    /// <summary>
    /// One property the recorded dialog set, and the value it set; the value goes through the
    /// object formatter, so it must be serializable.
    /// </summary>
    public class TestPropertyChanges : ISerializableObject
    {
        public String PropertyName
        {
            get;
            set;
        }

        public Object Value
        {
            get;
            set;
        }

        public void Serialize(BinaryWriter writer)
        {
            Formatters.GetFormatter<String>().SerializeTo(PropertyName, writer);
            Formatters.GetFormatter<Object>().SerializeTo(Value, writer);
        }

        public void Deserialize(BinaryReader reader)
        {
            PropertyName = Formatters.GetFormatter<String>().DeserializeFrom(reader);
            Value = Formatters.GetFormatter<Object>().DeserializeFrom(reader);
        }
    }
}
