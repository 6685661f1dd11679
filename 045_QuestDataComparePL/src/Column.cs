/*
 * Represents one column of a comparison result grid as an ADO.NET DataColumn bound to a schema
 * column. The constructor takes the column's CLR type from the schema column's compatible type,
 * using the static mapping below. The comparison statistics are not stored here: each read of
 * ContainsEqualDataOnly, MaxLength or MaxLengthRowIndex asks the shared keeper, so the values
 * follow the keeper's current state. The key, ignored and optional-equality flags can only be set
 * from inside the assembly.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace Quest.DataCompare.PL
{
    public class Column : DataColumn
    {
        /// <summary>
        /// Shared per-comparison source that answers the statistic properties for this column,
        /// passing the column itself as the lookup argument.
        /// </summary>
        private ComparisonKeeper m_keeper;

        public Column(ComparisonKeeper keeper, string columnName, string caption, ObjectColumn schemaColumn, int index)
            : base(columnName)
        {
            m_keeper = keeper;
            Caption = caption;
            // Converts schemaColumn's common datatype into a CLR type, so schemaColumn must be
            // non-null here, before it is stored. For example, a Date column becomes a DateTime
            // column.
            DataType = CommonDatatypeToType(schemaColumn.GetCompatibleType());
            SchemaColumn = schemaColumn;
            // Position of the column, kept separately from the DataColumn's own ordinal.
            ColumnIndex = index;
        }

        public ObjectColumn SchemaColumn
        {
            get; private set;
        }

        /// <summary>
        /// Settable only from inside the assembly and false until then, like IgnoredByComparison
        /// and CanBeEqualOptionally below.
        /// </summary>
        public bool IsComparisonKeyColumn
        {
            get; internal set;
        }

        public bool ContainsEqualDataOnly
        {
            get { return m_keeper.GetContainsEqualDataOnly(this); }
        }

        public bool IgnoredByComparison
        {
            get; internal set;
        }

        public bool CanBeEqualOptionally
        {
            get; internal set;
        }

        public int ColumnIndex
        {
            get; private set;
        }

        public int MaxLength
        {
            get { return m_keeper.GetMaxValueLength(this); }
        }

        public int MaxLengthRowIndex
        {
            get { return m_keeper.GetMaxValueLengthRowIndex(this); }
        }

        /// <summary>
        /// Maps a common datatype onto the CLR type used for the grid column. Binary kinds become
        /// byte[], every date and timestamp kind becomes DateTime, Integer becomes Int64, Float
        /// becomes Double, and DateTimeWithZone becomes DateTimeOffset.
        /// </summary>
        public static Type CommonDatatypeToType(Enumerators.CommonDatatype dataType)
        {
            // Stays null for any enum value that no case lists, and that null is what gets
            // returned.
            Type result = null;

            switch (dataType)
            {
                case Enumerators.CommonDatatype.BLOB:
                case Enumerators.CommonDatatype.RowVersion:
                case Enumerators.CommonDatatype.Binary | Enumerators.CommonDatatype.Raw:
                    result = typeof(Byte[]);
                    break;
                case Enumerators.CommonDatatype.Bool:
                    result = typeof(Boolean);
                    break;
                case Enumerators.CommonDatatype.DateTime:
                case Enumerators.CommonDatatype.Timestamp:
                case Enumerators.CommonDatatype.Date:
                    result = typeof(DateTime);
                    break;
                case Enumerators.CommonDatatype.Decimal:
                    result = typeof(Decimal);
                    break;
                case Enumerators.CommonDatatype.TimeSpan:
                    result = typeof(TimeSpan);
                    break;
                case Enumerators.CommonDatatype.Float:
                    result = typeof(Double);
                    break;
                case Enumerators.CommonDatatype.GUID:
                    result = typeof(Guid);
                    break;
                case Enumerators.CommonDatatype.Integer:
                    result = typeof(Int64);
                    break;
                case Enumerators.CommonDatatype.String:
                    result = typeof(String);
                    break;
                case Enumerators.CommonDatatype.XML:
                    // XML values are typed as XmlDocument rather than as string.
                    result = typeof(XmlDocument);
                    break;
                case Enumerators.CommonDatatype.DateTimeWithZone:
                    result = typeof(DateTimeOffset);
                    break;
                case Enumerators.CommonDatatype.IntervalYear:
                case Enumerators.CommonDatatype.IntervalYearMonth:
                case Enumerators.CommonDatatype.IntervalMonth:
                case Enumerators.CommonDatatype.IntervalDay:
                case Enumerators.CommonDatatype.IntervalDayHour:
                case Enumerators.CommonDatatype.IntervalDayMinute:
                case Enumerators.CommonDatatype.IntervalDaySecond:
                case Enumerators.CommonDatatype.IntervalHour:
                case Enumerators.CommonDatatype.IntervalHourMinute:
                case Enumerators.CommonDatatype.IntervalHourSecond:
                case Enumerators.CommonDatatype.IntervalMinute:
                case Enumerators.CommonDatatype.IntervalMinuteSecond:
                case Enumerators.CommonDatatype.IntervalSecond:
                case Enumerators.CommonDatatype.PeriodDate:
                case Enumerators.CommonDatatype.PeriodTime:
                case Enumerators.CommonDatatype.PeriodTimeZone:
                case Enumerators.CommonDatatype.PeriodTimestamp:
                case Enumerators.CommonDatatype.PeriodTimestampZone:
                    // None of the interval or period kinds gets a dedicated CLR type; all of them
                    // are held as text.
                    result = typeof(String);
                    break;
                case Enumerators.CommonDatatype.Unsupported:
                case Enumerators.CommonDatatype.Other:
                    // Unsupported and Other fall back to Object, so the column accepts any value.
                    result = typeof(Object);
                    break;
            }

            return result;
        }
    }
}
