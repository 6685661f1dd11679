/*
 * Describes one column read through ODBC and classifies it by the SQL data type the driver
 * reported. GetCompatibleType is the single mapping the other checks build on: the supported, blob
 * and key tests and the ignore-case and ignore-whitespace tests all read its result. The identity
 * and timestamp tests are always false.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PLODBC.OdbcInterop;

namespace Quest.DataCompare.PLODBC
{
    /// <summary>
    /// Column of an ODBC table or view, typed by its SQL data type.
    /// </summary>
    public class OdbcColumn : ObjectColumn
    {
        public OdbcAPI.SQL_DATA_TYPES DataType { get; set; }

        /// <summary>
        /// Length is stored as given and is not derived from DataType.
        /// </summary>
        public override int Length { get; set; }

        public override string NativeTypeName
        {
            // Gives the enum member name, such as SQL_VARCHAR; a code outside the enum prints as
            // its number.
            get { return DataType.ToString(); }
        }

        public override bool IsTypeSupported
        {
            // Types left out of the switch, such as SQL_INTERVAL and SQL_UNKNOWN_TYPE, count as
            // unsupported.
            get { return GetCompatibleType() != CommonDatatype.Unsupported; }
        }

        public override CommonDatatype GetCompatibleType()
        {
            switch (DataType)
            {
                case OdbcAPI.SQL_DATA_TYPES.SQL_CHAR:
                case OdbcAPI.SQL_DATA_TYPES.SQL_VARCHAR:
                case OdbcAPI.SQL_DATA_TYPES.SQL_LONGVARCHAR:
                case OdbcAPI.SQL_DATA_TYPES.SQL_WCHAR:
                case OdbcAPI.SQL_DATA_TYPES.SQL_WVARCHAR:
                case OdbcAPI.SQL_DATA_TYPES.SQL_WLONGVARCHAR:
                    return CommonDatatype.String;
                case OdbcAPI.SQL_DATA_TYPES.SQL_INTEGER:
                case OdbcAPI.SQL_DATA_TYPES.SQL_SMALLINT:
                case OdbcAPI.SQL_DATA_TYPES.SQL_TINYINT:
                case OdbcAPI.SQL_DATA_TYPES.SQL_BIGINT:
                    return CommonDatatype.Integer;
                case OdbcAPI.SQL_DATA_TYPES.SQL_BIT:
                    return CommonDatatype.Bool;
                case OdbcAPI.SQL_DATA_TYPES.SQL_NUMERIC:
                case OdbcAPI.SQL_DATA_TYPES.SQL_DECIMAL:
                    return CommonDatatype.Decimal;
                case OdbcAPI.SQL_DATA_TYPES.SQL_FLOAT:
                case OdbcAPI.SQL_DATA_TYPES.SQL_REAL:
                case OdbcAPI.SQL_DATA_TYPES.SQL_DOUBLE:
                    return CommonDatatype.Float;
                // SQL_DATETIME and SQL_TYPE_TIMESTAMP both compare as full date and time values.
                case OdbcAPI.SQL_DATA_TYPES.SQL_DATETIME:
                case OdbcAPI.SQL_DATA_TYPES.SQL_TYPE_TIMESTAMP:
                    return CommonDatatype.DateTime;
                case OdbcAPI.SQL_DATA_TYPES.SQL_TYPE_DATE:
                    return CommonDatatype.Date;
                case OdbcAPI.SQL_DATA_TYPES.SQL_TYPE_TIME:
                    // Time-of-day values compare as time spans.
                    return CommonDatatype.TimeSpan;
                case OdbcAPI.SQL_DATA_TYPES.SQL_BINARY:
                case OdbcAPI.SQL_DATA_TYPES.SQL_VARBINARY:
                case OdbcAPI.SQL_DATA_TYPES.SQL_LONGVARBINARY:
                    return CommonDatatype.BLOB;
                case OdbcAPI.SQL_DATA_TYPES.SQL_GUID:
                    return CommonDatatype.GUID;
            }
            return CommonDatatype.Unsupported;
        }

        public override bool CanUseAsKeyColumn()
        {
            // Any supported non-binary type may be a key column; binary types and unsupported
            // codes may not.
            return IsTypeSupported && !IsTypeBlob();
        }

        public override bool IsTypeBlob()
        {
            return GetCompatibleType() == CommonDatatype.BLOB;
        }

        public override bool IsTypeTimestamp()
        {
            // Always false: no ODBC type counts as a timestamp column.
            return false;
        }

        public override bool IsTypeGUID()
        {
            return DataType == OdbcAPI.SQL_DATA_TYPES.SQL_GUID;
        }

        public override bool IsActualForIgnoreCase()
        {
            // Only the six character types, narrow and wide, take part in case-insensitive
            // comparison.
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
            // uniqueName becomes the column alias in the generated select list.
            return NameQuoted + " AS " + uniqueName;
        }

        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            // Every column sorts by its quoted name alone, whatever the other side's type.
            return NameQuoted;
        }
    }
}
