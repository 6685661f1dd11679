/*
 * Holds catalog metadata for one Sybase IQ column and maps its type names onto the shared
 * CommonDatatype categories. Every type test and the order-by helper go through GetCompatibleType.
 * That method tries DataType, then SysDatatype, each lower-cased, through one switch. A name the
 * switch does not list yields Unknown, which makes IsTypeSupported false. GetStringForOrderBy
 * casts between integer and character columns so both sides of a comparison sort the same way.
 */
using System;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybaseIQ 
{
    public class SybaseIQColumn : ObjectColumn
    {
        private byte m_XType = 0;
        private string m_DataType;
        private string m_SysDatatype;
        private int m_Precision = 0;
        private int m_ColID = 0;
        private int m_Scale = 0;
        private int m_Length = 0;

        private bool m_IsIdentity = false;

        #region Properties

        public override int Length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

        public byte XType
        {
            get { return m_XType; }
            set { m_XType = value; }
        }

        /// <summary>
        /// Human readable representation of datatype
        /// </summary>
        public string DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }

        public string SysDatatype
        {
            get { return m_SysDatatype; }
            set { m_SysDatatype = value; }
        }

        public int ColID
        {
            get { return m_ColID; }
            set { m_ColID = value; }
        }
        public int Precision
        {
            get { return m_Precision; }
            set { m_Precision = value; }
        }
        public int Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        public bool IsIdentity
        {
            get { return m_IsIdentity; }
            set { m_IsIdentity = value; }
        }

        /// <summary>
        /// Reports the readable DataType, not SysDatatype.
        /// </summary>
        public override string NativeTypeName
        {
            get { return m_DataType; }
        }

        public override bool IsTypeSupported
        {
            // True when either DataType or SysDatatype matches a name in the helper's switch.
            get { return GetCompatibleType() == CommonDatatype.Unknown ? false : true; }
        }

        public override CommonDatatype GetCompatibleType()
        {
            CommonDatatype cdt = CommonDatatype.Unknown;
            // DataType must be set before any type test, because ToLowerInvariant on a null string
            // throws.
            cdt = GetCompatibleTypeHelper(m_DataType.ToLowerInvariant());
            // The system type is tried only when the readable name is not recognised. For example,
            // DataType "mytype" with SysDatatype "integer" gives Integral. SysDatatype must then
            // be non-null.
            if (cdt == CommonDatatype.Unknown) {
                cdt = GetCompatibleTypeHelper(m_SysDatatype.ToLowerInvariant());
            }
            return cdt;
        }

        private CommonDatatype GetCompatibleTypeHelper(string dataType) 
        {
            string dataTypeString = dataType;
            // Matching is exact on the bare lower-case name, so a text such as "varchar(10)" with
            // a length attached does not match and maps to Unknown.
            switch (dataTypeString)
            {
                case "char":
                case "varchar":
                case "long varchar":
                case "nchar":
                case "nvarchar":
                case "long nvarchar":
                case "xml":
                    return CommonDatatype.Char;
                case "integer":
                case "tinyint":
                case "bigint":
                case "smallint":
                case "unsigned int":
                case "unsigned smallint":
                case "unsigned bigint":
                    return CommonDatatype.Integral;
                case "datetime":
                case "smalldatetime":
                    return CommonDatatype.Timestamp;
                // Here "timestamp" is a date-time like datetime, not a row version.
                case "timestamp":
                    return CommonDatatype.Timestamp;
                case "time":
                    return CommonDatatype.Time;
                case "date":
                    return CommonDatatype.Date;
                case "binary":
                case "long binary":
                case "varbinary":
                    return CommonDatatype.Binary;
                // All three bit types, including the variable-length ones, count as Bool. This
                // affects how ConvertDataToSQLString writes their values.
                case "bit":
                case "varbit":
                case "long varbit":
                    return CommonDatatype.Bool;
                case "decimal":
                case "numeric":
                    return CommonDatatype.Numeric;
                case "float":
                case "double":
                    return CommonDatatype.Real;
                case "uniqueidentifier":
                    return CommonDatatype.Guid;
            }
            return CommonDatatype.Unknown;
        }

        public override bool CanUseAsKeyColumn()
        {
            // Every column is accepted as a key column, whatever its type.
            return true;
        }

        public override bool IsTypeBlob()
        {
            return GetCompatibleType() == CommonDatatype.Binary;
        }

        /// <summary>
        /// The helper never returns RowVersion, so for these columns this is false. Columns of type
        /// timestamp are reported as Timestamp instead.
        /// </summary>
        public override bool IsTypeTimestamp()
        {
            return GetCompatibleType() == CommonDatatype.RowVersion;
        }

        public override bool IsTypeGUID()
        {
            return GetCompatibleType() == CommonDatatype.Guid;
        }

        public override bool IsActualForIgnoreCase()
        {
            return GetCompatibleType() == CommonDatatype.Char;
        }

        public override bool IsActualForIgnoreWhitespace()
        {
            return GetCompatibleType() == CommonDatatype.Char;
        }

        public override bool IsActualForIgnoreIdentity()
        {
            // True only for columns flagged as identity.
            return m_IsIdentity ? true : false;
        }


        #endregion Properties

        #region Overrides

        public override string GetStringForSelect(string uniqueName)
        {
            // For example, NameQuoted "[id]" with uniqueName "c1" gives "[id] as c1".
            return NameQuoted + " as " + uniqueName;
        }

        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            // When an integer column is paired with a character target, this gives "CAST([id] as
            // varchar(100))". A character column paired with an integral target gives "CAST([id]
            // as bigint)". Every other pairing returns the select alias unchanged.
            if (GetCompatibleType() == CommonDatatype.Integral) 
            {
                if (targetColumnDataType == CommonDatatype.Char) 
                {
                    return "CAST(" + NameQuoted + " as varchar(100))";

                }
            }
            else if (GetCompatibleType() == CommonDatatype.Char) 
            {
                if (targetColumnDataType == CommonDatatype.Integral) 
                {
                    return "CAST(" + NameQuoted + " as bigint)";
                }
            }
            return uniqueName;
        }

        #endregion //Overrides
    }
}
