/*
 * Common data-type categories for columns, so that types from different sources can be matched
 * against one set. Values 0 to 32 are distinct categories, Raw and Other stand apart at 64 and
 * 128, and the members after them only add alternative names for existing values.
 */
using System;

namespace Quest.DataCompare.PL.Enumerators
{
    public enum CommonDatatype
    {
        /// <summary>
        /// Unsupported is zero, so an unassigned field of this type reads as Unsupported; Unknown
        /// and None also resolve to it.
        /// </summary>
        Unsupported = 0,
        String = 1,
        Integer = 2,
        Float = 3,
        Bool = 4,
        BLOB = 5,
        DateTime = 6,
        XML = 7,
        Timestamp = 8,
        GUID = 9,
        TimeSpan = 10,
        Date = 11,
        Decimal = 12,
        DateTimeWithZone = 13,
        IntervalYear = 14,
        IntervalYearMonth = 15,
        IntervalMonth = 16,
        IntervalDay = 17,
        IntervalDayHour = 18,
        IntervalDayMinute = 19,
        IntervalDaySecond = 20,
        IntervalHour = 21,
        IntervalHourMinute = 22,
        IntervalHourSecond = 23,
        IntervalMinute = 24,
        IntervalMinuteSecond = 25,
        IntervalSecond = 26,
        PeriodDate = 27,
        PeriodTime = 28,
        PeriodTimeZone = 29,
        PeriodTimestamp = 30,
        PeriodTimestampZone = 31,
        RowVersion = 32,
        /// <summary>
        /// After RowVersion (32) the values jump to 64 and 128, so code must not assume the members
        /// form a contiguous range.
        /// </summary>
        Raw = 64,
        Other = 128,

        // The names the providers use for the members above.
        INT = Integer, Int = Integer, IntData = Integer, IntLike = Integer, Integral = Integer,
        /// <summary>
        /// Each alias shares its target's value. Parsing "VarChar" gives String (1), and ToString
        /// on 1 may return any of the names that share it.
        /// </summary>
        STRING = String, Char = String, CharData = String, VarChar = String,
        FLOAT = Float, FloatNumbers = Float, Real = Float,
        BOOLEAN = Bool, Boolean = Bool,
        BYTES = BLOB, Binary = BLOB, BinaryData = BLOB, Blob = BLOB,
        DATETIME = DateTime, DateTimeDateTime = DateTime,
        Xml = XML,
        DateTimeStamp = Timestamp,
        UUID = GUID, Guid = GUID,
        TIME = TimeSpan, Time = TimeSpan, TimeIntervalDS = TimeSpan,
        DateOnly = Date, DateTimeDate = Date,
        /// <summary>
        /// Money and Numeric resolve to Decimal (12), so such columns fall into the same category
        /// as decimals.
        /// </summary>
        DECIMAL = Decimal, DecimalNumbers = Decimal, Numeric = Decimal, Money = Decimal,
        DATETIMETZ = DateTimeWithZone, DatetimeWithTZ = DateTimeWithZone,
        Unknown = Unsupported, None = Unsupported,
    }
}
