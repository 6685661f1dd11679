/*
 * Holds process-wide statistics settings as static state: the missing-value marker for each column
 * type, display formats, the float precision, and the bias and sorting defaults. Each setting has
 * a DEFAULT_ value, a private static field initialised from it, and a get/set property.
 * RestoreDefaults copies every DEFAULT_ value back. ParseAsMissing recognises a fixed set of text
 * tokens as missing. A change through any setter is seen by every later reader in the process.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    public class StatsSettings
    {
        public static readonly double DEFAULT_NUMERIC_MISSING_VALUE = Double.NaN;
        /// <summary>
        /// Unlike double, int has no NaN, so the integer marker is a real value. Any data that
        /// actually contains int.MinValue reads as missing.
        /// </summary>
        public static readonly int DEFAULT_INTEGER_MISSING_VALUE = int.MinValue;
        public static readonly string DEFAULT_STRING_MISSING_VALUE = ".";
        public static readonly DateTime DEFAULT_DATETIME_MISSING_VALUE = DateTime.MinValue;
        public static readonly object DEFAULT_GENERIC_MISSING_VALUE = null;

        public static readonly int DEFAULT_FLOAT_PRECISION = 4;
        public static readonly string DEFAULT_NUMERIC_FORMAT = "F4";
        public static readonly string DEFAULT_DATETIME_FORMAT = "d";
        public static readonly string DEFAULT_INTEGER_FORMAT = "G";

        public static readonly BiasType DEFAULT_BIAS_TYPE = BiasType.Biased;
        /// <summary>
        /// This is the only DEFAULT_ field that is not readonly. Assigning it changes what
        /// RestoreDefaults restores, not the current Sorting value.
        /// </summary>
        public static SortingType DEFAULT_SORTING_TYPE = SortingType.Ascending;

        private static double numericMissingValue_ = DEFAULT_NUMERIC_MISSING_VALUE;
        private static int integerMissingValue_ = DEFAULT_INTEGER_MISSING_VALUE;
        private static string stringMissingValue_ = DEFAULT_STRING_MISSING_VALUE;
        private static DateTime dateTimeMissingValue_ = DEFAULT_DATETIME_MISSING_VALUE;
        private static object genericMissingValue_ = DEFAULT_GENERIC_MISSING_VALUE;

        private static int floatPrecision_ = DEFAULT_FLOAT_PRECISION;
        private static string numericFormat_ = DEFAULT_NUMERIC_FORMAT;
        private static string dateTimeFormat_ = DEFAULT_DATETIME_FORMAT;
        private static string integerFormat_ = DEFAULT_INTEGER_FORMAT;

        /// <summary>
        /// The input is upper-cased before comparison, so "na" and "n/a" also match. Matching is
        /// otherwise exact, so " NA" with a leading space does not. This list is fixed and does not
        /// follow StringMissingValue.
        /// </summary>
        private static string[] PARSE_AS_MISSING = new string[] { "?", "NA", "N/A", "." };

        private static BiasType biasType_ = DEFAULT_BIAS_TYPE;

        private static SortingType sortingType_ = DEFAULT_SORTING_TYPE;

        /// <summary>
        /// The setters below store any value without validation. For example, NumericFormat is not
        /// checked to be a valid format string until something formats with it.
        /// </summary>
        public static double NumericMissingValue
        {
            get { return numericMissingValue_; }
            set { numericMissingValue_ = value; }
        }

        public static int IntegerMissingValue
        {
            get { return integerMissingValue_; }
            set { integerMissingValue_ = value; }
        }

        public static string StringMissingValue
        {
            get { return stringMissingValue_; }
            set { stringMissingValue_ = value; }
        }

        public static DateTime DateTimeMissingValue
        {
            get { return dateTimeMissingValue_; }
            set { dateTimeMissingValue_ = value; }
        }

        public static object GenericMissingValue
        {
            get { return genericMissingValue_; }
            set { genericMissingValue_ = value; }
        }

        public static int FloatPrecision
        {
            get { return floatPrecision_; }
            set { floatPrecision_ = value; }
        }

        public static string NumericFormat
        {
            get { return numericFormat_; }
            set { numericFormat_ = value; }
        }

        public static string IntegerFormat
        {
            get { return integerFormat_; }
            set { integerFormat_ = value; }
        }

        public static string DateTimeFormat
        {
            get { return dateTimeFormat_; }
            set { dateTimeFormat_ = value; }
        }

        public static BiasType Bias
        {
            get { return biasType_; }
            set { biasType_ = value; }
        }

        public static SortingType Sorting
        {
            get { return sortingType_; }
            set { sortingType_ = value; }
        }

        /// <summary>
        /// Resets fields in place, so later reads through the properties see the defaults. Sorting
        /// is reset to whatever DEFAULT_SORTING_TYPE holds at the time of the call.
        /// </summary>
        public static void RestoreDefaults()
        {
            numericMissingValue_ = DEFAULT_NUMERIC_MISSING_VALUE;
            integerMissingValue_ = DEFAULT_INTEGER_MISSING_VALUE;
            stringMissingValue_ = DEFAULT_STRING_MISSING_VALUE;
            dateTimeMissingValue_ = DEFAULT_DATETIME_MISSING_VALUE;
            genericMissingValue_ = DEFAULT_GENERIC_MISSING_VALUE;

            floatPrecision_ = DEFAULT_FLOAT_PRECISION;
            numericFormat_ = DEFAULT_NUMERIC_FORMAT;
            dateTimeFormat_ = DEFAULT_DATETIME_FORMAT;
            integerFormat_ = DEFAULT_INTEGER_FORMAT;

            biasType_ = DEFAULT_BIAS_TYPE;

            sortingType_ = DEFAULT_SORTING_TYPE;
        }

        /// <summary>
        /// A null argument throws. Any other object is compared through ToString, so the integer 5
        /// becomes "5" and returns false, while "?" or "n/a" return true.
        /// </summary>
        internal static bool ParseAsMissing(Object obj)
        {
            if (obj == null)
                throw new InvalidArgumentException("Cannot parse null");
            string s = obj.ToString().ToUpper();
            for (int i = 0; i < PARSE_AS_MISSING.Length; ++i)
                if (PARSE_AS_MISSING[i] == s)
                    return true;
            return false;
        }

    }
}
