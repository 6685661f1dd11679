/*
 * Keeps sync options per server type and writes them to XML itself as a list of Server elements.
 * The indexer creates and stores default options for a type not yet present.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Synchronization options per destination server type; a type not yet set gets the defaults.
    /// Saved as &lt;Server Type="MySQL"&gt;&lt;SynchOptions&gt;...&lt;/SynchOptions&gt;&lt;/Server&gt;.
    /// </summary>
    public class SynchOptionsDictionary : Dictionary<ServerType, SynchOptions>, IXmlSerializable
    {
        private static readonly XmlSerializer s_item = new XmlSerializer(typeof(SynchOptions));

        /// <summary>
        /// The indexer is hidden, not overridden: through a Dictionary or IDictionary reference a
        /// missing key still throws KeyNotFoundException instead of getting defaults.
        /// </summary>
        public new SynchOptions this[ServerType type]
        {
            get
            {
                SynchOptions options;
                if (!TryGetValue(type, out options))
                    base[type] = options = new SynchOptions();
                return options;
            }
            set { base[type] = value; }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty element such as <SyncOptions/> has no end tag, so the method must return
            // before the ReadEndElement below.
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;
            while (reader.IsStartElement("Server"))
            {
                // Enum.Parse throws when the Type attribute is missing or names no ServerType.
                ServerType type = (ServerType)Enum.Parse(typeof(ServerType), reader.GetAttribute("Type"));
                reader.ReadStartElement();
                // A type listed twice keeps the later options.
                this[type] = (SynchOptions)s_item.Deserialize(reader);
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Only the Server children are written; the enclosing element is written by the
            // caller's serializer.
            foreach (KeyValuePair<ServerType, SynchOptions> item in this)
            {
                writer.WriteStartElement("Server");
                writer.WriteAttributeString("Type", item.Key.ToString());
                s_item.Serialize(writer, item.Value);
                writer.WriteEndElement();
            }
        }
    }
}
