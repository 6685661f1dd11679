/*
 * Describes one MySQL column from its SHOW COLUMNS text and maps its parsed type onto the
 * comparer's common types. GetCompatibleType is the hub: the supported-type, key, blob,
 * ignore-case and ignore-whitespace checks all derive from it, so changing one mapping changes how
 * the column is keyed, ordered and compared. Character types share the Binary flag and byte types
 * add Raw to it, and the checks tell them apart by exact equality.
 */
using System;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// MySQL column as SHOW COLUMNS describes it.
    /// </summary>
    public class CNSMColumn : ObjectColumn
    {
        /// <summary>
        /// The full type text, e.g. "varchar(20)" or "int(11) unsigned".
        /// </summary>
        public string Datatype { get; set; }
        public MySQLDataType XType { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        /// <summary>
        /// EXTRA of SHOW COLUMNS, e.g. "auto_increment".
        /// </summary>
        public string Extra { get; set; }

        /// <summary>
        /// Length and Precision share one value, so setting either changes both; a varchar(20)
        /// column reports Length 20.
        /// </summary>
        public override int Length
        {
            get { return Precision; }
            set { Precision = value; }
        }

        /// <summary>
        /// Types whose text gives a length or precision in brackets.
        /// </summary>
        public bool IsPrecise
        {
            get
            {
                // Only these types carry a bracketed number in their text; text, blob, date and
                // time types fall through to false.
                switch (XType)
                {
                    case MySQLDataType.Tinyint:
                    case MySQLDataType.Smallint:
                    case MySQLDataType.Mediumint:
                    case MySQLDataType.Int:
                    case MySQLDataType.Bigint:
                    case MySQLDataType.Float:
                    case MySQLDataType.Double:
                    case MySQLDataType.Decimal:
                    case MySQLDataType.Bit:
                    case MySQLDataType.Char:
                    case MySQLDataType.Varchar:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Types whose text gives a scale after the precision.
        /// </summary>
        public bool IsScaled
        {
            // Float and double count as scaled alongside decimal, as in double(10,2).
            get { return XType == MySQLDataType.Decimal || XType == MySQLDataType.Float || XType == MySQLDataType.Double; }
        }

        public override string NativeTypeName
        {
            get { return Datatype; }
        }

        public override bool IsTypeSupported
        {
            // Only types the switch below does not name, which map to Other, are unsupported.
            get { return GetCompatibleType() != CommonDatatype.Other; }
        }

        /// <summary>
        /// Character types answer Binary, which MySQLObjectWithColumns scripts as quoted, escaped
        /// text; binary types answer Binary | Raw, scripted as 0x literals.
        /// </summary>
        public override CommonDatatype GetCompatibleType()
        {
            switch (XType)
            {
                case MySQLDataType.Tinyint:
                case MySQLDataType.Smallint:
                case MySQLDataType.Mediumint:
                case MySQLDataType.Int:
                case MySQLDataType.Bigint:
                // YEAR and BIT are compared as integers together with the integer family.
                case MySQLDataType.Year:
                case MySQLDataType.Bit:
                    return CommonDatatype.Integer;
                case MySQLDataType.Float:
                case MySQLDataType.Double:
                    return CommonDatatype.Float;
                case MySQLDataType.Decimal:
                    return CommonDatatype.Numeric;
                case MySQLDataType.Date:
                    return CommonDatatype.DateOnly;
                case MySQLDataType.Datetime:
                case MySQLDataType.Timestamp:
                    return CommonDatatype.DatetimeWithTZ;
                case MySQLDataType.Time:
                    return CommonDatatype.TimeIntervalDS;
                case MySQLDataType.Char:
                case MySQLDataType.Varchar:
                case MySQLDataType.Tinytext:
                case MySQLDataType.Text:
                case MySQLDataType.Mediumtext:
                case MySQLDataType.Longtext:
                // ENUM and SET values are compared as their text, like the other character types.
                case MySQLDataType.Enum:
                case MySQLDataType.Set:
                    return CommonDatatype.Binary;
                case MySQLDataType.Tinyblob:
                case MySQLDataType.Blob:
                case MySQLDataType.Mediumblob:
                case MySQLDataType.Longblob:
                    // Both flags together mark byte data; IsTypeBlob and the ignore checks compare
                    // for this exact combination.
                    return CommonDatatype.Binary | CommonDatatype.Raw;
            }
            return CommonDatatype.Other;
        }

        public override bool CanUseAsKeyColumn()
        {
            // Text, numeric and date columns may serve as keys; blob columns and types mapped to
            // Other may not.
            return IsTypeSupported && !IsTypeBlob();
        }

        public override bool IsTypeBlob()
        {
            return GetCompatibleType() == (CommonDatatype.Binary | CommonDatatype.Raw);
        }

        public override bool IsTypeTimestamp()
        {
            return XType == MySQLDataType.Timestamp;
        }

        public override bool IsTypeGUID()
        {
            return false;
        }

        public override bool IsActualForIgnoreCase()
        {
            // Exact equality with Binary keeps blobs out: Varchar gives Binary and is true, Blob
            // gives Binary | Raw and is false.
            return GetCompatibleType() == CommonDatatype.Binary;
        }

        public override bool IsActualForIgnoreWhitespace()
        {
            return GetCompatibleType() == CommonDatatype.Binary;
        }

        public override bool IsActualForIgnoreIdentity()
        {
            // A null Extra is false; the search ignores case, so auto_increment and AUTO_INCREMENT
            // both count.
            return Extra != null && Extra.IndexOf("auto_increment", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public override string GetStringForSelect(string uniqueName)
        {
            return NameQuoted + " AS " + uniqueName;
        }

        /// <summary>
        /// Text keys sort by their bytes, the order in which the comparison matches keys.
        /// </summary>
        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            // For a text column this yields BINARY followed by the quoted name; every other column
            // sorts by the bare quoted name.
            return GetCompatibleType() == CommonDatatype.Binary ? "BINARY " + NameQuoted : NameQuoted;
        }
    }
}
