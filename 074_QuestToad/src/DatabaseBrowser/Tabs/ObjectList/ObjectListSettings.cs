/*
 * Keeps object list definitions in a hashtable keyed by a connection type's location, each value
 * an ObjectListDefinitionCollection. GetListDefinition goes from a trl to a definition: it finds
 * the collection for the trl's connection type, then matches a definition by name against the
 * trl's parsed schema. GetListTrl goes the other way and builds an OBJECTLIST trl whose schema is
 * the definition's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quest.Toad.Db;
using Quest.Toad.Settings;
using Quest.Toad.Trl;

namespace Quest.Toad.DatabaseBrowser.Tabs.ObjectList
{
    /// <summary>
    /// This class stores the user defined object lists, grouped by connection type.
    /// </summary>
    [Serializable]
    public sealed class ObjectListSettings : ModuleSettings, ISerializable
    {
        /// <summary>
        /// Keys are connection type locations; values are expected to be
        /// ObjectListDefinitionCollection instances.
        /// </summary>
        private Hashtable objectLists = new Hashtable();

        public Hashtable ObjectLists
        {
            get => objectLists;
            set => objectLists = value;
        }

        public ObjectListDefinition GetListDefinition(ITrl trl)
        {
            // A missing key or a value of another type yields null through the as cast, so the
            // method returns null.
            var defs = ObjectLists[trl.Connection.TypeTrl.Location] as ObjectListDefinitionCollection;
            if (defs != null)
            {
                foreach (var def in defs)
                {
                    // Names are compared with case-sensitive ordinal equality, and the first match
                    // wins if names repeat.
                    if (def.Name == trl.Parser.Schema)
                    {
                        return def;
                    }
                }
            }
            return null;
        }

        public ITrl GetListTrl(IConnection connection, ObjectListDefinition def)
        {
            return new BaseTrl(new TrlParser(connection.TypeTrl) { Type = "OBJECTLIST", Schema = def.Name }, connection);
        }

        #region Constructor, static constructor
        public ObjectListSettings() { }

        /// <summary>
        /// Deserialization
        /// </summary>
        public ObjectListSettings(SerializationInfo sinfo, StreamingContext sc)
            : base(sinfo, sc)
        { }

        /// <summary>
        /// Fetch a static instance of this object
        /// </summary>
        public static ObjectListSettings Instance => (ObjectListSettings)GetInstance(typeof(ObjectListSettings));
        #endregion

        #region Nested type: ObjectListDefinitionCollection

        [Serializable]
        public sealed class ObjectListDefinitionCollection : List<ObjectListDefinition>
        {

        }

        #endregion

        #region Identification
        public const string SettingId = "ObjectList";
        #endregion
    }
}
