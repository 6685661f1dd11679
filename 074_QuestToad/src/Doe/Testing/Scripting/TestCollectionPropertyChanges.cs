using System;
using System.Collections.Generic;
using System.IO;

using Quest.Toad.Serialization;

namespace Quest.Toad.Doe.Testing.Scripting
{
    /// <summary>
    /// The changes of one collection property: each change is keyed by the identity value of the
    /// item it touches (none for a created item). AddNewItemMethod names the parent's method that
    /// adds a new item to the collection and returns it.
    /// </summary>
    public class TestCollectionPropertyChanges : ISerializableObject
    {
        private readonly List<KeyValuePair<Object, TestObjectChanges>> m_changes = new List<KeyValuePair<Object, TestObjectChanges>>();

        public String PropertyName
        {
            get;
            set;
        }

        public String AddNewItemMethod
        {
            get;
            set;
        }

        public List<KeyValuePair<Object, TestObjectChanges>> Changes
        {
            get { return m_changes; }
        }

        public void Serialize(BinaryWriter writer)
        {
            Formatters.GetFormatter<String>().SerializeTo(PropertyName, writer);
            Formatters.GetFormatter<String>().SerializeTo(AddNewItemMethod, writer);
            Formatters.GetFormatter<List<KeyValuePair<Object, TestObjectChanges>>>().SerializeTo(m_changes, writer);
        }

        public void Deserialize(BinaryReader reader)
        {
            PropertyName = Formatters.GetFormatter<String>().DeserializeFrom(reader);
            AddNewItemMethod = Formatters.GetFormatter<String>().DeserializeFrom(reader);
            m_changes.AddRange(Formatters.GetFormatter<List<KeyValuePair<Object, TestObjectChanges>>>().DeserializeFrom(reader));
        }
    }
}
