/*
 * MySQL-specific schema tree nodes. CNSMNode quotes identifiers with backticks and finds a node's
 * enclosing schema by walking up its parents. CNSMEngine represents a storage engine. When the
 * engine is created, it maps its name to an engine type. That type, and sometimes a server
 * version, then answer its capability and equality questions.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    public class CNSMNode : CNSNode
    {
        /// <summary>
        /// Wraps the name in backticks and doubles any backtick inside it, so a`b becomes `a``b`. A
        /// null name gives an empty string rather than quoted text.
        /// </summary>
        public static string QuoteName(string Name)
        {
            if (Name == null)
            {
                return string.Empty;
            }
            return '`' + Name.Replace("`", "``") + '`';
        }

        protected override string Quote(string sName)
        {
            return QuoteName(sName);
        }

        /// <summary>
        /// Returns the nearest node whose type is Schema, starting with this one and recursing
        /// through parents. Returns null when the root is passed without finding one.
        /// </summary>
        public override ICNSNode ParentSchema
        {
            get
            {
                if (ItemType == SQLObject.Schema)
                {
                    return this;
                }
                if (Parent != null)
                {
                    return Parent.ParentSchema;
                }
                return null;
            }
        }
    }

    public class CNSMEngine : CNSMNode
    {
        bool m_bSupported;
        string m_sComment;
        MySQLEngineType m_Type;

        public bool Supported
        {
            get { return m_bSupported; }
            set { m_bSupported = value; }
        }

        public string Comment
        {
            get { return m_sComment; }
            set { m_sComment = value; }
        }

        /// <summary>
        /// Compares the raw name case-sensitively, so a name of "innodb" gives false here even
        /// though OnCreated maps it to InnoDB.
        /// </summary>
        public bool SupportForeignKeys
        {
            get { return Name == "InnoDB"; }
        }

        public MySQLEngineType Type { get { return m_Type; } }

        public override SQLObject ItemType
        {
            get { return SQLObject.Engine; }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Engines are equal when their mapped types match, whatever their names, so "HEAP" and
        /// "MEMORY" compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is CNSMEngine) && (m_Type == ((CNSMEngine)obj).m_Type))
                return true;
            return false;
        }
        /// <summary>
        /// The name is trimmed and upper-cased, so matching ignores case and surrounding spaces,
        /// and aliases collapse to one type. A name not listed leaves m_Type unchanged, which is
        /// the enum's default value on a new object.
        /// </summary>
        public override void OnCreated()
        {
            base.OnCreated();
            switch (Name.ToUpper().Trim())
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
        /// Returns true when version.CompareTo gives zero or more against the engine's minimum:
        /// "4.1" for MyISAM and MEMORY, "4.1.2" for InnoDB. Every other type gives false.
        /// </summary>
        public bool SupportsCharsets(ICNSVersion version)
        {
            switch (m_Type)
            {
                case MySQLEngineType.MyISAM:
                case MySQLEngineType.MEMORY:
                    return version.CompareTo("4.1") >= 0;

                case MySQLEngineType.InnoDB:
                    return version.CompareTo("4.1.2") >= 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The version argument is not consulted, and only the InnoDB type gives true.
        /// </summary>
        public bool SupportsForeignKeys(ICNSVersion version)
        {
            if (m_Type == MySQLEngineType.InnoDB)
            {
                return true;
            }
            return false;
        }
    }
}
