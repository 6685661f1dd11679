using System;
using System.Collections.Generic;
using System.IO;

using Quest.Toad.Doe.Components;
using Quest.Toad.Serialization;

namespace Quest.Toad.Doe.Testing.Scripting
{
    /// <summary>
    /// What one object went through in a recorded dialog: its changed property values, the changed
    /// objects it holds and its changed collections. PropertyName names the property of the parent
    /// that holds it; ActionType says whether it was created, modified or dropped there.
    /// </summary>
    public class TestObjectChanges : ISerializableObject
    {
        private readonly List<TestPropertyChanges> m_properties = new List<TestPropertyChanges>();
        private readonly List<TestObjectChanges> m_objects = new List<TestObjectChanges>();
        private readonly List<TestCollectionPropertyChanges> m_collections = new List<TestCollectionPropertyChanges>();

        public String PropertyName
        {
            get;
            set;
        }

        public EnumActionType ActionType
        {
            get;
            set;
        }

        public List<TestPropertyChanges> Properties
        {
            get { return m_properties; }
        }

        public List<TestObjectChanges> Objects
        {
            get { return m_objects; }
        }

        public List<TestCollectionPropertyChanges> Collections
        {
            get { return m_collections; }
        }

        /// <summary>
        /// Layout: property name, action, then the three lists, each through its formatter.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            Formatters.GetFormatter<String>().SerializeTo(PropertyName, writer);
            writer.Write((Int32)ActionType);
            Formatters.GetFormatter<List<TestPropertyChanges>>().SerializeTo(m_properties, writer);
            Formatters.GetFormatter<List<TestObjectChanges>>().SerializeTo(m_objects, writer);
            Formatters.GetFormatter<List<TestCollectionPropertyChanges>>().SerializeTo(m_collections, writer);
        }

        public void Deserialize(BinaryReader reader)
        {
            PropertyName = Formatters.GetFormatter<String>().DeserializeFrom(reader);
            ActionType = (EnumActionType)reader.ReadInt32();
            m_properties.AddRange(Formatters.GetFormatter<List<TestPropertyChanges>>().DeserializeFrom(reader));
            m_objects.AddRange(Formatters.GetFormatter<List<TestObjectChanges>>().DeserializeFrom(reader));
            m_collections.AddRange(Formatters.GetFormatter<List<TestCollectionPropertyChanges>>().DeserializeFrom(reader));
        }
    }
}
