/*
 * Describes one DB2 table column for the data comparison layer. It stores a raw type code, length,
 * scale, a FOR BIT DATA flag and identity and generated-value flags. Each type-dependent member
 * casts the code to CNSDB2DataType and switches on it to answer the engine's questions: the
 * display name, whether the type is supported, its common category, whether it is binary or a
 * timestamp, and whether it can be a key. GetCompatibleType sets the ignore-case,
 * ignore-whitespace and ORDER BY behaviour. The ORDER BY text also depends on whether the server's
 * selected database supports Unicode.
 */
using System;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Helpers;


namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// Summary description for CNSDB2Column.
    /// </summary>
    public class CNSDB2Column : ObjectColumn
    {
        #region Data Members
        /// <summary>
        /// Raw type code, read by casting to CNSDB2DataType and never checked on set, so a code
        /// with no matching enum member falls into the default branches: Unknown category,
        /// supported, not binary, usable as a key.
        /// </summary>
        private byte m_XType;
        /// <summary>
        /// Read only by NativeTypeName, as the second number of a Decimal.
        /// </summary>
        private int m_nScale;
        /// <summary>
        /// Kept as set, even when zero or negative. The Length getter swaps in a per-type fallback,
        /// but NativeTypeName and the Decimal precision print this raw value.
        /// </summary>
        private int m_length;
        /// <summary>
        /// Matters only for Character, Varchar and Long_varchar. For those it changes the category
        /// from Char to Blob, makes IsTypeBlob true and adds a suffix to the display name. Graphic
        /// and binary types ignore it.
        /// </summary>
        private bool m_forBitData;
        /// <summary>
        /// Stored and returned only; no member of this class reads it.
        /// </summary>
        private bool m_DistinctType;

        public bool DistinctType
        {
            get { return m_DistinctType; }
            set { m_DistinctType = value; }
        }
        #endregion
        #region Public Properties

        public byte DataType
        {
            get 
            { 
                return m_XType;
            }
            set
            {
                m_XType=value;
            }
        }

        public int Scale
        {
            get 
            { 
                return m_nScale;
            }
            set
            {
                m_nScale=value;
            }
        }

        /// <summary>
        /// For example, Varchar with a stored 0 gives 32704, Clob with a stored -1 gives
        /// Int32.MaxValue, and Integer with a stored 0 matches no case and returns 0.
        /// </summary>
        public override int Length
        {
            get
            {
                // The switch below maps the type code through CNSDB2DataType. A stored
                // length of zero or less then returns that type's fallback maximum, and every
                // other case returns the stored value unchanged.
                if (m_length <= 0)
                {
                    switch ((CNSDB2DataType)m_XType)
                    {
                        case CNSDB2DataType.Character:
                            return 254;
                        case CNSDB2DataType.Varchar:
                            return 32704;
                        case CNSDB2DataType.Graphic:
                            return 127;
                        case CNSDB2DataType.Vargraphic:
                            return 2023;
                        case CNSDB2DataType.Clob:
                        case CNSDB2DataType.DBClob:
                            // Clob and DBClob both report Int32.MaxValue, the largest value an int
                            // length can hold.
                            return  Int32.MaxValue;
                    }
                }
                return m_length;
            }
            set
            {
                m_length = value;
            }
        }

        public bool ForBitData
        {
            get
            {
                return m_forBitData;
            }
            set
            {
                m_forBitData = value;
            }
        }
        
        /// <summary>
        /// For example, Decimal with length 10 and scale 2 gives "Decimal (10, 2)". Varchar with
        /// length 50 and bit data gives "Varchar", then the bit-data resource text, then " (50)".
        /// Long_varchar shows only its resource name, with no length.
        /// </summary>
        public override string NativeTypeName
        {
            get
            {
                string TypeName;
                // Enum ToString yields the member identifier, so the displayed name is that
                // identifier unless a resource string replaces it.
                CNSDB2DataType colDataType = (CNSDB2DataType)m_XType;
                
                switch (colDataType)
                {
                    case CNSDB2DataType.Decimal:
                        TypeName = string.Format("{0} ({1}, {2})", colDataType, m_length, m_nScale);
                        break;
                    case CNSDB2DataType.Clob:
                    case CNSDB2DataType.Long_varchar:
                    case CNSDB2DataType.Varchar:
                    case CNSDB2DataType.Character:
                    case CNSDB2DataType.DBClob:
                    case CNSDB2DataType.Long_vargraphic:
                    case CNSDB2DataType.Vargraphic:
                    case CNSDB2DataType.Graphic:
                    case CNSDB2DataType.Blob:
                    case CNSDB2DataType.Binary:
                    case CNSDB2DataType.VarBinary:
                        // The two long types take a localized resource name instead of their
                        // underscored enum identifiers.
                        if (colDataType == CNSDB2DataType.Long_varchar)
                        {
                            TypeName = ResStrHelper.GetResString("DB2Types_LongVarchar");   
                        }
                        else if (colDataType == CNSDB2DataType.Long_vargraphic)
                        {
                            TypeName = ResStrHelper.GetResString("DB2Types_LongVargraphic");
                        }
                        else
                        {
                            TypeName = colDataType.ToString();
                        }
                        if (colDataType == CNSDB2DataType.Character
                            || colDataType == CNSDB2DataType.Varchar
                            || colDataType == CNSDB2DataType.Long_varchar)
                        {
                            if (m_forBitData == true)
                            {
                                TypeName += ResStrHelper.GetResString("DB2Types_ForBitData");
                            }
                        }
                        // The long types end here without a length. Every other type in this group
                        // gets the raw stored length in parentheses, so an unset length prints
                        // "(0)", not the Length fallback.
                        if (colDataType == CNSDB2DataType.Long_varchar || colDataType == CNSDB2DataType.Long_vargraphic)
                        {
                            break;
                        }
                        TypeName += " (" + m_length + ')';
                        break;
                    case CNSDB2DataType.Datalink:
                        // Datalink and RowID get a "not supported" note, the same two types for
                        // which IsTypeSupported returns false.
                        TypeName = colDataType + " (" + ResStrHelper.GetResString("NotSupportedType") + ')';
                        break;
                    case CNSDB2DataType.RowID:
                        TypeName = colDataType + " (" + ResStrHelper.GetResString("NotSupportedType") + ')';
                        break;
                    default:
                        TypeName = colDataType.ToString();
                        break;
                }
                return TypeName;
            }
        }
        
        public override bool IsTypeSupported
        {
            get
            {
                switch ((CNSDB2DataType)m_XType)
                {
                    case CNSDB2DataType.Datalink:
                    case CNSDB2DataType.RowID:
                        return false;
                    default:
                        return true;
                }
            }
        }
        
        /// <summary>
        /// Sorts the column into a shared category. Reference, Datalink, RowID and any unlisted
        /// code give Unknown. The two ignore-options and GetStringForOrderBy below all rely on this
        /// result.
        /// </summary>
        public override CommonDatatype GetCompatibleType()
        {
            switch ((CNSDB2DataType)m_XType)
            {
                case CNSDB2DataType.Integer:
                case CNSDB2DataType.Smallint:
                case CNSDB2DataType.Bigint:
                    return (CommonDatatype)CommonDatatype.IntLike;
                
                case CNSDB2DataType.Long_varchar:
                case CNSDB2DataType.Varchar:
                case CNSDB2DataType.Character:
                    // Bit-data character columns go to Blob, which agrees with IsTypeBlob
                    // returning true for them.
                    if (m_forBitData)
                    {
                        return (CommonDatatype)CommonDatatype.Blob;
                    }
                    return (CommonDatatype)CommonDatatype.Char;

                // Clob and DBClob are Char here, so the ignore-case and ignore-whitespace checks
                // accept them, while IsTypeBlob also reports them as binary.
                case CNSDB2DataType.Clob:
                case CNSDB2DataType.DBClob:
                case CNSDB2DataType.Long_vargraphic:
                case CNSDB2DataType.Vargraphic:
                case CNSDB2DataType.Graphic:
                    return (CommonDatatype)CommonDatatype.Char;

                case CNSDB2DataType.Double:
                case CNSDB2DataType.Real:
                case CNSDB2DataType.Decfloat:
                    return (CommonDatatype)CommonDatatype.Float;

                case CNSDB2DataType.Decimal:
                    return (CommonDatatype)CommonDatatype.Decimal;

                case CNSDB2DataType.Timestamp:
                    return (CommonDatatype)CommonDatatype.DateTimeStamp;

                case CNSDB2DataType.Blob:
                case CNSDB2DataType.Binary:
                case CNSDB2DataType.VarBinary:
                    return (CommonDatatype)CommonDatatype.Blob;

                case CNSDB2DataType.Xml:
                    return (CommonDatatype)CommonDatatype.Xml;

                case CNSDB2DataType.Date:
                    return (CommonDatatype)CommonDatatype.Date;

                case CNSDB2DataType.Time:
                    return (CommonDatatype)CommonDatatype.Time;

                default:
                    return (CommonDatatype)CommonDatatype.Unknown;
            }
        }

		/// <summary>
		/// True only for Clob and DBClob, whatever the bit-data flag says.
		/// </summary>
		public bool IsLargeStringType()
		{
			switch((CNSDB2DataType)this.m_XType)
			{
				case CNSDB2DataType.Clob:
				case CNSDB2DataType.DBClob:
					return true;
                default:
					return false;
			}
		}
		
        /// <summary>
        /// Identified a type is binary
        /// </summary>
        /// <remarks>
        /// It means we should only compare these columns for BINARY equal or by BINARY CRC.
        /// </remarks>
        /// <returns></returns>
        public override bool IsTypeBlob()
        {
            switch ((CNSDB2DataType)m_XType)
            {
                case CNSDB2DataType.Clob:
                case CNSDB2DataType.DBClob:
                case CNSDB2DataType.Blob:
                case CNSDB2DataType.Binary:
                case CNSDB2DataType.VarBinary:
                    return true;
                case CNSDB2DataType.Long_varchar:
                case CNSDB2DataType.Varchar:
                case CNSDB2DataType.Character:
                    //we also should consider BIT flag
                    //example: character for bit data
                    return m_forBitData;
                default:
                    return false;
            }
        }

        public override bool IsTypeTimestamp()
        {
            switch ((CNSDB2DataType)m_XType)
            {
                case CNSDB2DataType.Timestamp:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Identified a type is GUID
        /// </summary>
        /// <remarks>
        /// It means we should compare these columns for GUID equality by string or by GUID CRC.
        /// </remarks>
        /// <returns></returns>
        public override bool IsTypeGUID()
        {
            // No DB2 type in this class is treated as a GUID.
            return false;
        }

        /// <summary>
        /// Is Uppercase/Lowercase-insensitive compare applicable to this type?
        /// </summary>
        /// <returns></returns>
        public override bool IsActualForIgnoreCase()
        {
            // Follows the category, so a bit-data Varchar (Blob) is excluded and graphic and CLOB
            // types are included. The whitespace check below uses the same test.
            return this.GetCompatibleType()== CommonDatatype.Char;
        }

        /// <summary>
        /// Is whitespace-insensitive compare applicable to this type?
        /// </summary>
        /// <returns></returns>
        public override bool IsActualForIgnoreWhitespace()
        {
            return this.GetCompatibleType()== CommonDatatype.Char;
        }

        /// <summary>
        /// Checks type versatility. Key columns / columns used in segmenting block 
        /// by a range does not support some complicated types such as Blob.
        /// </summary>
        /// <returns></returns>
        public override bool CanUseAsKeyColumn()
        {
            // Binary, VarBinary, Graphic, Vargraphic, RowID and bit-data character columns fall to
            // the default and stay usable as keys.
            switch ((CNSDB2DataType)m_XType)
            {
                case CNSDB2DataType.Reference:
                case CNSDB2DataType.Clob:
                case CNSDB2DataType.Long_varchar:
                case CNSDB2DataType.DBClob:
                case CNSDB2DataType.Long_vargraphic:
				case CNSDB2DataType.Blob: 
                case CNSDB2DataType.Datalink:
                case CNSDB2DataType.Xml:
                    return false;
                default:
                    return true;
            }
        }

        public override string GetStringForSelect(string uniqueName)
        {
            // The alias goes in verbatim after the quoted column name. GetStringForOrderBy returns
            // this same alias when no cast applies.
            return NameQuoted + " as " + uniqueName;
        }

        /// <summary>
        /// An IntLike column compared with a Char target is ordered as VARCHAR(100) text. A Char
        /// column against an IntLike target is cast to bigint. Any other Char column is ordered by
        /// its HEX string, which sorts by encoded bytes. Every remaining case orders by the select
        /// alias.
        /// </summary>
        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            //numeric
            if ((this.GetCompatibleType() == CommonDatatype.IntLike) &&
                (targetColumnDataType == CommonDatatype.Char))
            {
                return string.Format("CAST({0} as VARCHAR(100))", NameQuoted);
            }
            //char
            if ((this.GetCompatibleType() == CommonDatatype.Char) &&
                (targetColumnDataType == CommonDatatype.IntLike))
            {
                return string.Format("CAST({0} as bigint)", NameQuoted);
            }
            //char
            if (this.GetCompatibleType() == CommonDatatype.Char)
            {
                string toExpr = NameQuoted;
                // A Char column reaching this branch requires the server's selected database to be
                // a CNSDB2Database, because its SupportsUnicode value is read at once.
                CNSDB2Database db = Server.SelectedDatabase as CNSDB2Database;
                if (db.SupportsUnicode)
                {
                    // The cast to a CCSID UNICODE graphic string makes HEX encode Unicode data
                    // rather than the column's own encoding.
                    toExpr = string.Format("CAST({0} AS VARGRAPHIC(1800) CCSID UNICODE)", toExpr);
                }
                return string.Format("HEX({0})", toExpr);
            }
            return uniqueName;
        }


        public override bool IsActualForIgnoreIdentity()
        {
			// Either flag is enough for the ignore-identity option to apply to this column.
			if(m_Identity || m_GeneratedValue)
			{
				return true;
			}
            return false;
        }
        private bool m_Identity = false;
        /// <summary>
        /// Starts at 0. Only SetIncrement changes it, and that method is internal, so code outside
        /// this assembly can read it but not set it.
        /// </summary>
        private int m_Increment = 0;
        private bool m_GeneratedValue = false;

        public bool Identity
        {
            get { return m_Identity; }
            set { m_Identity= value; }
        }

        public int Increment
        {
            get { return m_Increment; }
        }

        internal void SetIncrement(int increment)
        {
            m_Increment = increment;
        }

        public bool GeneratedValue
        {
            get { return m_GeneratedValue; }
            set { m_GeneratedValue = value; }
        }
        #endregion
    }
}
