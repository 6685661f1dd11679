using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// A table column as SHOW COLUMNS gives it: the full type text ("decimal(10,2) unsigned"), its
    /// parsed kind, precision and scale, nullability, default, extra ("auto_increment") and
    /// position in the table.
    /// </summary>
    public class CNSMColumn : CNSMNode
    {
        private string m_sDatatype;
        private MySQLDataType m_XType;
        private int m_nPrecision;
        private int m_nScale;
        private bool m_bIsNullable;
        private string m_sDataDefault;
        private string m_sExtra = string.Empty;
        private int m_nOrder;
        private bool m_bIsInPrimaryKey;

        public string Datatype { get { return m_sDatatype; } set { m_sDatatype = value; } }

        public MySQLDataType XType { get { return m_XType; } set { m_XType = value; } }

        public int Precision { get { return m_nPrecision; } set { m_nPrecision = value; } }

        public int Scale { get { return m_nScale; } set { m_nScale = value; } }

        /// <summary>
        /// The type takes a length or precision: "int(11)", "varchar(20)".
        /// </summary>
        public bool IsPrecise
        {
            get
            {
                switch (m_XType)
                {
                    case MySQLDataType.Tinyint: case MySQLDataType.Smallint: case MySQLDataType.Mediumint:
                    case MySQLDataType.Int: case MySQLDataType.Bigint: case MySQLDataType.Float:
                    case MySQLDataType.Double: case MySQLDataType.Decimal: case MySQLDataType.Bit:
                    case MySQLDataType.Year: case MySQLDataType.Char: case MySQLDataType.Varchar:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The type also takes a scale: "decimal(10,2)".
        /// </summary>
        public bool IsScaled
        {
            get { return m_XType == MySQLDataType.Decimal || m_XType == MySQLDataType.Float || m_XType == MySQLDataType.Double; }
        }

        public bool IsNullable { get { return m_bIsNullable; } set { m_bIsNullable = value; } }

        public string DataDefault { get { return m_sDataDefault; } set { m_sDataDefault = value; } }

        public string Extra { get { return m_sExtra; } set { m_sExtra = value; } }

        /// <summary>
        /// The position in the table, from 0.
        /// </summary>
        public int Order { get { return m_nOrder; } set { m_nOrder = value; } }

        public bool IsInPrimaryKey { get { return m_bIsInPrimaryKey; } set { m_bIsInPrimaryKey = value; } }

        public override SQLObject ItemType
        {
            get { return SQLObject.Column; }
        }
    }
}
