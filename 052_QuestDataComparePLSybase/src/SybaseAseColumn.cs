/*
 * Describes one Sybase ASE column for the comparison layer. It keeps the catalog type code,
 * length, precision, scale, column id and identity flag, which callers set through plain
 * properties. The type code is cast to SybaseAseDatatypes and mapped in GetCompatibleType to a
 * shared CommonDatatype category. Most capability checks (supported, blob, ignore-case,
 * ignore-whitespace) are derived from that one mapping, so adding a type there changes all of
 * them. NativeTypeName builds a display type string from the same code, and the select and
 * order-by helpers build SQL fragments on NameQuoted.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseAseColumn : ObjectColumn
    {
        /// <summary>
        /// Raw type code, interpreted only by casting it to SybaseAseDatatypes; a code with no
        /// matching case falls into the default branches below.
        /// </summary>
        private byte m_XType;

        private int m_Precision;

        private int m_ColID;

        private int m_Scale;

        /// <summary>
        /// Printed by NativeTypeName as the size suffix for character and binary types.
        /// </summary>
        private int m_Length;

        private bool m_IsIdentity;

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
        /// Builds the declared type as text. Character types get a length suffix: Varchar with
        /// length 30 gives "varchar(30)". Numeric with precision 10 and scale 2 gives "numeric(10,
        /// 2)". Binary and Varbinary get a suffix only when the length is positive. Otherwise they
        /// fall through, like every type not listed, to the bare enum name, which keeps its
        /// declared casing (for example "Binary") instead of being lowercased.
        /// </summary>
        public override string NativeTypeName
        {
            get
            {
                SybaseAseDatatypes valueAsEnum = (SybaseAseDatatypes)m_XType;
                switch (valueAsEnum)
                {
                    case SybaseAseDatatypes.Char:
                    case SybaseAseDatatypes.Nchar:
                    case SybaseAseDatatypes.Varchar:
                    case SybaseAseDatatypes.Nvarchar:
                    case SybaseAseDatatypes.Unichar:
                    case SybaseAseDatatypes.Univarchar:
                        return string.Format("{0}({1})", valueAsEnum, m_Length).ToLowerInvariant();
                    case SybaseAseDatatypes.Numeric:
                    case SybaseAseDatatypes.Decimal:
                        return string.Format("{0}({1}, {2})", valueAsEnum, m_Precision, m_Scale).ToLowerInvariant();
                    case SybaseAseDatatypes.Binary:
                    case SybaseAseDatatypes.Varbinary:
                        if (m_Length > 0)
                        {
                            return string.Format("{0}({1})", valueAsEnum, m_Length).ToLowerInvariant();
                        }
                        break;
                }
                return valueAsEnum.ToString();
            }
        }

        /// <summary>
        /// A type counts as supported exactly when GetCompatibleType maps it to a category other
        /// than None.
        /// </summary>
        public override bool IsTypeSupported
        {
            get { return (GetCompatibleType() != CommonDatatype.None); }
        }

        /// <summary>
        /// Groups each ASE type into the category the comparison engine works with. Character and
        /// text types become CharData, integer widths IntData, and date-with-time types
        /// DateTimeDateTime. Time types become TimeSpan, binary kinds BinaryData, numeric and money
        /// DecimalNumbers, and float and real FloatNumbers. Any code not listed returns None, which
        /// makes IsTypeSupported false.
        /// </summary>
        public override CommonDatatype GetCompatibleType()
        {
            SybaseAseDatatypes valueAsEnum = (SybaseAseDatatypes)m_XType;

            switch (valueAsEnum)
            {
                case SybaseAseDatatypes.Char: return CommonDatatype.CharData;
                case SybaseAseDatatypes.Varchar: return CommonDatatype.CharData;
                case SybaseAseDatatypes.Text: return CommonDatatype.CharData;
                case SybaseAseDatatypes.Nchar: return CommonDatatype.CharData;
                case SybaseAseDatatypes.Nvarchar: return CommonDatatype.CharData;
                case SybaseAseDatatypes.Unichar: return CommonDatatype.CharData;
                case SybaseAseDatatypes.Univarchar: return CommonDatatype.CharData;
                case SybaseAseDatatypes.Unitext: return CommonDatatype.CharData;
                
                case SybaseAseDatatypes.Tinyint: return CommonDatatype.IntData;
                case SybaseAseDatatypes.Smallint: return CommonDatatype.IntData;
                case SybaseAseDatatypes.Int: return CommonDatatype.IntData;
                case SybaseAseDatatypes.Bigint: return CommonDatatype.IntData;

                case SybaseAseDatatypes.Datetime: return CommonDatatype.DateTimeDateTime;
                case SybaseAseDatatypes.Smalldatetime: return CommonDatatype.DateTimeDateTime;
                case SybaseAseDatatypes.Bigdatetime: return CommonDatatype.DateTimeDateTime;

                case SybaseAseDatatypes.Time: return CommonDatatype.TimeSpan;
                case SybaseAseDatatypes.Bigtime: return CommonDatatype.TimeSpan;
            
                case SybaseAseDatatypes.Binary: return CommonDatatype.BinaryData;
                case SybaseAseDatatypes.Varbinary: return CommonDatatype.BinaryData;
                case SybaseAseDatatypes.Image: return CommonDatatype.BinaryData;
                // Timestamp is grouped with the binary types here, so IsTypeBlob is true for it.
                case SybaseAseDatatypes.Timestamp: return CommonDatatype.BinaryData;
                
                case SybaseAseDatatypes.Bit: return CommonDatatype.Boolean;

                case SybaseAseDatatypes.Date: return CommonDatatype.DateTimeDate;

                case SybaseAseDatatypes.Numeric: return CommonDatatype.DecimalNumbers;
                case SybaseAseDatatypes.Money: return CommonDatatype.DecimalNumbers;
                case SybaseAseDatatypes.Smallmoney: return CommonDatatype.DecimalNumbers;
                case SybaseAseDatatypes.Decimal: return CommonDatatype.DecimalNumbers;
                case SybaseAseDatatypes.Float: return CommonDatatype.FloatNumbers;
                case SybaseAseDatatypes.Real: return CommonDatatype.FloatNumbers;
                
                default: return CommonDatatype.None;
            }
        }

        public override bool CanUseAsKeyColumn()
        {
            return true;
        }
        /// <summary>
        /// True for Binary, Varbinary, Image and Timestamp, the types GetCompatibleType places in
        /// BinaryData.
        /// </summary>
        public override bool IsTypeBlob()
        {
            return GetCompatibleType() == CommonDatatype.BinaryData;
        }

        public override bool IsTypeTimestamp()
        {
            return GetCompatibleType() == CommonDatatype.RowVersion;
        }

        public override bool IsTypeGUID()
        {
            return false;
        }

        /// <summary>
        /// Case-insensitive comparison applies only to CharData columns;
        /// IsActualForIgnoreWhitespace uses the same test.
        /// </summary>
        public override bool IsActualForIgnoreCase()
        {
            return (GetCompatibleType() == CommonDatatype.CharData);
        }

        public override bool IsActualForIgnoreWhitespace()
        {
            return (GetCompatibleType() == CommonDatatype.CharData);
        }

        /// <summary>
        /// The ignore-identity option matters only for columns flagged as identity.
        /// </summary>
        public override bool IsActualForIgnoreIdentity()
        {
            return IsIdentity;
        }

        /// <summary>
        /// Produces "&lt;quoted name&gt; as &lt;uniqueName&gt;", so result rows expose the column
        /// under the caller's alias, which GetStringForOrderBy falls back to.
        /// </summary>
        public override string GetStringForSelect(string uniqueName)
        {
            return NameQuoted + " as " + uniqueName;
        }

        /// <summary>
        /// Chooses the ORDER BY expression so both sides of a comparison sort the same way when
        /// their categories differ. An integer column paired with a character target is cast to
        /// varchar(100). A character column paired with an integer target is cast to bigint. Both
        /// casts apply to the quoted column name, not the alias. Any other pairing, including
        /// matching categories, orders by the uniqueName alias from the select list.
        /// </summary>
        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            if (GetCompatibleType() == CommonDatatype.IntData && targetColumnDataType == CommonDatatype.CharData)
            {
                return "CAST(" + NameQuoted + @" as varchar(100))";
            }

            if (GetCompatibleType() == CommonDatatype.CharData && targetColumnDataType == CommonDatatype.IntData)
            {
                return "CAST(" + NameQuoted + @" as bigint)";
            }

            return uniqueName;
        }
    }
}
