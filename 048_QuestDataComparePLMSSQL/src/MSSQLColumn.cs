/*
 * Maps a SQL Server column's system type id to the common datatype the comparison works with. From
 * that mapping it decides which compare options apply to the column, whether the column may serve
 * as a key, and how it is selected and ordered in the queries the comparison builds. Apart from
 * the identity and computed flags, every type test reads XType.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// SQL Server column; XType is the system type id of sys.types, XUserType the (user) type's id.
    /// </summary>
    public class MSSQLColumn : ObjectColumn
    {
        public int ColID { get; set; }
        public byte XType { get; set; }
        public int XUserType { get; set; }
        public string XUserTypeName { get; set; }
        public string XUserTypeSchema { get; set; }
        public string XUserTypeAssembly { get; set; }
        public override int Length { get; set; }
        public int Scale { get; set; }
        public bool Identity { get; set; }
        public bool IsComputed { get; set; }
        /// <summary>
        /// Descending in its index
        /// </summary>
        public bool Desc { get; set; }

        /// <summary>
        /// The native name comes from XUserTypeName, not from XType.
        /// </summary>
        public override string NativeTypeName
        {
            get { return XUserTypeName; }
        }

        /// <summary>
        /// A column is supported only when GetCompatibleType maps its XType, so any id missing from
        /// the switch below makes the column unsupported.
        /// </summary>
        public override bool IsTypeSupported
        {
            get { return GetCompatibleType() != CommonDatatype.Unsupported; }
        }

        /// <summary>
        /// Several ids share one common type: for example, XType 231 (nvarchar) and 35 (text) both
        /// give String, while 241 (xml) gives XML.
        /// </summary>
        public override CommonDatatype GetCompatibleType()
        {
            switch (XType)
            {
                case 167: case 175: case 231: case 239: case 35: case 99:   // varchar, char, nvarchar, nchar, text, ntext
                    return CommonDatatype.String;
                case 48: case 52: case 56: case 127:                         // tinyint, smallint, int, bigint
                    return CommonDatatype.Integer;
                case 104:                                                    // bit
                    return CommonDatatype.Bool;
                case 106: case 108: case 60: case 122:                       // decimal, numeric, money, smallmoney
                    return CommonDatatype.Decimal;
                case 59: case 62:                                            // real, float
                    return CommonDatatype.Float;
                case 58: case 61: case 42:                                   // smalldatetime, datetime, datetime2
                    return CommonDatatype.DateTime;
                case 40:                                                     // date
                    return CommonDatatype.Date;
                case 41:                                                     // time
                    return CommonDatatype.TimeSpan;
                case 43:                                                     // datetimeoffset
                    return CommonDatatype.DateTimeWithZone;
                case 36:                                                     // uniqueidentifier
                    return CommonDatatype.GUID;
                case 165: case 173: case 34:                                 // varbinary, binary, image
                    return CommonDatatype.BLOB;
                case 189:                                                    // timestamp (rowversion)
                    return CommonDatatype.RowVersion;
                case 241:                                                    // xml
                    return CommonDatatype.XML;
            }
            // Every id not listed above falls through to Unsupported.
            return CommonDatatype.Unsupported;
        }

        /// <summary>
        /// Key values must compare exactly, so blob types and the text, ntext and xml ids (35, 99,
        /// 241) are excluded even though they are supported; for example, nvarchar (231) passes but
        /// ntext (99) does not.
        /// </summary>
        public override bool CanUseAsKeyColumn()
        {
            return IsTypeSupported && !IsTypeBlob() && XType != 35 && XType != 99 && XType != 241;
        }

        public override bool IsTypeBlob()
        {
            return GetCompatibleType() == CommonDatatype.BLOB;
        }

        /// <summary>
        /// Only timestamp/rowversion (189) counts; the table's insert and update filters use this
        /// test to leave such columns out.
        /// </summary>
        public override bool IsTypeTimestamp()
        {
            return XType == 189;
        }

        public override bool IsTypeGUID()
        {
            return XType == 36;
        }

        /// <summary>
        /// The ignore-case and ignore-whitespace options apply only to columns mapped to String,
        /// which covers char, varchar, nchar, nvarchar, text and ntext.
        /// </summary>
        public override bool IsActualForIgnoreCase()
        {
            return GetCompatibleType() == CommonDatatype.String;
        }

        public override bool IsActualForIgnoreWhitespace()
        {
            return GetCompatibleType() == CommonDatatype.String;
        }

        /// <summary>
        /// The ignore-identity option applies only to identity columns, whatever their type.
        /// </summary>
        public override bool IsActualForIgnoreIdentity()
        {
            return Identity;
        }

        /// <summary>
        /// The quoted column name is aliased to the caller's unique name, so every column keeps a
        /// distinct name in the result set.
        /// </summary>
        public override string GetStringForSelect(string uniqueName)
        {
            return NameQuoted + " AS " + uniqueName;
        }

        /// <summary>
        /// Text keys sort by a binary collation, the order in which the comparison matches keys.
        /// </summary>
        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            // Non-text columns sort in their own type order. An nvarchar key is ordered by its
            // quoted name plus COLLATE Latin1_General_BIN2, so it sorts by code point, and 'B'
            // (66) comes before 'a' (97) whatever the column's own collation.
            return GetCompatibleType() == CommonDatatype.String ? NameQuoted + " COLLATE Latin1_General_BIN2" : NameQuoted;
        }
    }
}
