/*
 * Represents a MySQL storage engine entity. OnCreated runs the base initialization, then maps the
 * engine's Name to a MySQLEngineType held in m_Type. Equals, GetHashCode, Type and both Supports
 * methods read only that mapped value, so they give meaningful answers only after OnCreated has
 * run. Because of this, engines whose names are aliases of one type compare as equal.
 */
using System;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// Storage Engine class
    /// </summary>
    public class CNSMEngine : DatabaseEntity
    {
        private bool m_bSupported;
        private string m_sComment;
        /// <summary>
        /// Assigned only in OnCreated; a name matching no case leaves it at the enum's default
        /// value.
        /// </summary>
        private MySQLEngineType m_Type;

        /// <summary>
        /// Indicates whether the engine is supported by the SM
        /// </summary>
        public bool Supported
        {
            get
            {
                return m_bSupported;
            }
            set
            {
                m_bSupported = value;
            }
        }
        /// <summary>
        /// DDL comment
        /// </summary>
        public string Comment
        {
            get
            {
                return m_sComment;
            }
            set
            {
                m_sComment = value;
            }
        }

        /// <summary>
        /// InnoDB support FK
        /// </summary>
        public bool SupportForeignKeys
        {
            get
            {
                // Compares Name exactly and case-sensitively, whereas OnCreated upper-cases and
                // trims before matching, and SupportsForeignKeys checks the mapped m_Type instead.
                return this.Name == "InnoDB";
            }
        }

        public MySQLEngineType Type
        {
            get
            {
                return m_Type;
            }
        }

        /// <summary>
        /// Returns the natural object type, which is Storage Engine
        /// </summary>
        public override SQLObject ItemType
        {
            get
            {
                return SQLObject.Engine;
            }
        }

        /// <summary>
        /// Hashes m_Type, the same field that Equals compares, so equal engines hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return m_Type.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Only the mapped type is compared, so an engine named "HEAP" equals one named
            // "MEMORY" because both map to MEMORY.
            if (obj is CNSMEngine && m_Type == ((CNSMEngine)obj).m_Type)
                return true;
            return false;
        }

        public override void OnCreated()
        {
            // The base runs first, before Name is read for the mapping.
            base.OnCreated();

            // Matching is case-insensitive and ignores surrounding spaces: a name of " heap "
            // becomes "HEAP" and maps to MEMORY.
            switch (this.Name.ToUpperInvariant().Trim())
            {
                case "ARCHIVE":
                    m_Type = MySQLEngineType.ARCHIVE;
                    break;
                case "BERKELEYDB":
                case "BDB":
                    m_Type = MySQLEngineType.BDB;
                    break;
                case "CSV":
                    m_Type = MySQLEngineType.CSV;
                    break;
                case "EXAMPLE":
                    m_Type = MySQLEngineType.EXAMPLE;
                    break;
                case "FEDERATED":
                    m_Type = MySQLEngineType.FEDERATED;
                    break;
                case "ISAM":
                    m_Type = MySQLEngineType.ISAM;
                    break;
                case "INNODB":
                    m_Type = MySQLEngineType.InnoDB;
                    break;
                case "HEAP":
                case "MEMORY":
                    m_Type = MySQLEngineType.MEMORY;
                    break;
                case "MRG_MYISAM":
                case "MERGE":
                    m_Type = MySQLEngineType.MERGE;
                    break;
                case "MYISAM":
                    m_Type = MySQLEngineType.MyISAM;
                    break;
                case "NDB":
                case "NDBCLUSTER":
                    m_Type = MySQLEngineType.NDBCLUSTER;
                    break;
            }
        }

        /// <summary>
        /// Only MEMORY, MyISAM and InnoDB can answer true; every other type returns false whatever
        /// the version.
        /// </summary>
        public bool SupportsCharsets(ServerVersion version)
        {
            switch(m_Type)
            {
                case MySQLEngineType.MEMORY:
                case MySQLEngineType.MyISAM:
                    return version.CompareTo("4.1") >= 0;
                case MySQLEngineType.InnoDB:
                    // InnoDB needs 4.1.2: against a 4.1.0 server, CompareTo reports a smaller
                    // version, so the result is false.
                    return version.CompareTo("4.1.2") >= 0;
                default:
                    return false;
            }
        }

        public bool SupportsForeignKeys(ServerVersion version)
        {
            // The version argument is not consulted; the answer depends only on the mapped type.
            if (m_Type == MySQLEngineType.InnoDB)
                return true;
            return false;
        }
    }

}
