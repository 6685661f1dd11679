/*
 * Maps Oracle column types onto the comparison's common types, and from that mapping decides
 * whether a column can be compared, used as a key, or take the ignore-case and ignore-whitespace
 * options. It also builds the column's select and sort expressions. Length reads and writes Size,
 * so one number serves as a length or as NUMBER precision.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Column of an Oracle table or view; Size is its length (RAW, ROWID) or precision.
    /// </summary>
    public class OracleColumn : ObjectColumn
    {
        public OracleDataTypes DataType { get; set; }
        public int Size { get; set; }
        public int Scale { get; set; }
        /// <summary>
        /// The length counts characters, not bytes
        /// </summary>
        public bool LengthInChars { get; set; }

        public override int Length
        {
            get { return Size; }
            set { Size = value; }
        }

        public override string NativeTypeName
        {
            // Enum names use underscores for spaces, e.g. TIMESTAMP_WITH_TIME_ZONE gives TIMESTAMP
            // WITH TIME ZONE and LONG_RAW gives LONG RAW.
            get { return DataType.ToString().Replace('_', ' '); }
        }

        public override bool IsTypeSupported
        {
            get { return GetCompatibleType() != CommonDatatype.Unsupported; }
        }

        public override CommonDatatype GetCompatibleType()
        {
            switch (DataType)
            {
                case OracleDataTypes.VARCHAR2: case OracleDataTypes.NVARCHAR2: case OracleDataTypes.CHAR: case OracleDataTypes.NCHAR:
                case OracleDataTypes.CLOB: case OracleDataTypes.NCLOB: case OracleDataTypes.LONG: case OracleDataTypes.ROWID: case OracleDataTypes.UROWID:
                    return CommonDatatype.String;
                case OracleDataTypes.NUMBER:
                    // Precision 1 to 18 with no scale always fits a 64-bit integer, so NUMBER(10)
                    // is Integer; NUMBER(19), NUMBER(10,2) and a NUMBER with no precision (Size 0)
                    // stay Decimal.
                    return Scale == 0 && Size > 0 && Size < 19 ? CommonDatatype.Integer : CommonDatatype.Decimal;
                case OracleDataTypes.FLOAT: case OracleDataTypes.BINARY_FLOAT: case OracleDataTypes.BINARY_DOUBLE:
                    return CommonDatatype.Float;
                case OracleDataTypes.DATE: case OracleDataTypes.TIMESTAMP: case OracleDataTypes.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                    return CommonDatatype.DateTime;
                case OracleDataTypes.TIMESTAMP_WITH_TIME_ZONE:
                    return CommonDatatype.DateTimeWithZone;
                case OracleDataTypes.INTERVAL_DAY_TO_SECOND:
                    return CommonDatatype.IntervalDaySecond;
                case OracleDataTypes.INTERVAL_YEAR_TO_MONTH:
                    return CommonDatatype.IntervalYearMonth;
                case OracleDataTypes.RAW: case OracleDataTypes.LONG_RAW: case OracleDataTypes.BLOB:
                    return CommonDatatype.BLOB;
                case OracleDataTypes.XMLTYPE:
                    return CommonDatatype.XML;
            }
            // Any type not listed above is Unsupported, which also makes IsTypeSupported and
            // CanUseAsKeyColumn false.
            return CommonDatatype.Unsupported;
        }

        public override bool CanUseAsKeyColumn()
        {
            switch (DataType)
            {
                // LOB, LONG and XMLTYPE columns are never keys even though they map to supported
                // types; RAW, by contrast, can be a key.
                case OracleDataTypes.CLOB: case OracleDataTypes.NCLOB: case OracleDataTypes.LONG: case OracleDataTypes.LONG_RAW:
                case OracleDataTypes.BLOB: case OracleDataTypes.XMLTYPE:
                    return false;
            }
            return IsTypeSupported;
        }

        public override bool IsTypeBlob()
        {
            // RAW maps to the BLOB common type yet is not counted here; only BLOB and LONG RAW
            // are.
            return DataType == OracleDataTypes.BLOB || DataType == OracleDataTypes.LONG_RAW;
        }

        public override bool IsTypeTimestamp()
        {
            return false;
        }

        public override bool IsTypeGUID()
        {
            return false;
        }

        public override bool IsActualForIgnoreCase()
        {
            // True for every type mapped to String, including CLOB, LONG and ROWID.
            return GetCompatibleType() == CommonDatatype.String;
        }

        public override bool IsActualForIgnoreWhitespace()
        {
            return GetCompatibleType() == CommonDatatype.String;
        }

        public override bool IsActualForIgnoreIdentity()
        {
            return false;
        }

        public override string GetStringForSelect(string uniqueName)
        {
            // Aliases the quoted column to uniqueName, e.g. "C" AS u1.
            return NameQuoted + " AS " + uniqueName;
        }

        /// <summary>
        /// Text keys sort by their bytes, the order in which the comparison matches keys.
        /// </summary>
        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            // Non-text columns sort on the plain quoted name; text uses binary NLSSORT so the
            // order does not follow the session's linguistic sort setting.
            return GetCompatibleType() == CommonDatatype.String ? "NLSSORT(" + NameQuoted + ", 'NLS_SORT = BINARY')" : NameQuoted;
        }
    }
}
