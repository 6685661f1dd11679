/*
 * Formats floating and decimal column values for export. GetValue converts a value to double and,
 * as a side effect, stores in scale how many fraction digits it has. GetFormatExcelRange calls it
 * first and uses that scale to build the Excel number format when no .NET format is set.
 */
using System;
using Quest.FastData;
using System.Data.SqlTypes;
using Syncfusion.XlsIO;
using Quest.Toad.Util;
using System.Globalization;

namespace Quest.Toad.ImportExport.Writers.ColumnFormat.FormatOperation
{
    internal class NumberFormatOperation : ColumnFormatOperationBase
    {
        /// <summary>
        /// Shared by the calls on an instance, it holds the scale of the last converted value; a
        /// null input returns 0 without updating it.
        /// </summary>
        private int scale;
        private readonly char[] decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray();
        public NumberFormatOperation(FastColumn column): base(column)
        {
        }

        protected override object GetValue(object value)
        {
            double valueDouble;
            if (value is SqlDecimal )
            {
                SqlDecimal sqlDecimal = (SqlDecimal)value;
                if (sqlDecimal.IsNull)
                    return 0d;
                // SqlDecimal is parsed from its invariant text and its declared Scale is used, so
                // 12.50 with scale 2 keeps two digits.
                valueDouble = Convert.ToDouble(sqlDecimal.ToString(), CultureInfo.InvariantCulture);
                scale = sqlDecimal.Scale;
            }
            else if( value is SqlDouble )
            {
                SqlDouble sqlDouble = (SqlDouble)value;
                 if (sqlDouble.IsNull)
                    return 0d;
                valueDouble = sqlDouble.Value;
                // Scale is the length of the text after the current culture's decimal separator,
                // e.g. 3.125 gives 3; text without a separator, including exponent forms such as
                // 1E-05, gives 0.
                scale = valueDouble.ToString().IndexOfAny(decimalSeparator) != -1 ? valueDouble.ToString().Split(decimalSeparator)[1].Length : 0;
            }
            else
            {
                valueDouble = Convert.ToDouble(value.ToString());
                scale = valueDouble.ToString().IndexOfAny(decimalSeparator) != -1 ? valueDouble.ToString().Split(decimalSeparator)[1].Length : 0;
            }
            return valueDouble;
        }

        public override IMigrantRange GetFormatExcelRange(IMigrantRange range, object value)
        {
            // Conversion and the config lookup run outside the try, so their exceptions reach the
            // caller; only errors from writing the range are swallowed.
            double doubleValue = (double)GetValue(value);
            string dotNetFormat = ColumnConfigDefine.SettingFormat.Format;
           
            try
            {
                if (ColumnConfigDefine.CustomFormat)
                {
                    range.Text = GetFormatText(value);
                }
                else
                {
                    range.Number = doubleValue;
                    if (string.IsNullOrEmpty(dotNetFormat))
                    {
                        if (scale > 0)
                        {
                            string appendFormat = string.Empty;
                            for (int loop = 0; loop < scale; loop++)
                            {
                                appendFormat += "0";
                            }
                            // With scale 3 this is [=0]0;0.000, so zero shows as 0 and other
                            // values show three decimals.
                            range.NumberFormat = "[=0]0;0." + appendFormat;
                        }
                        else
                        {
                            range.NumberFormat = "0";
                        }
                    }
                    else if (dotNetFormat.Equals("G"))
                    {
                        range.NumberFormat = "General";
                    }
                    else if (dotNetFormat.Equals("N") || dotNetFormat.Equals("F"))
                    {
                        // N and F map to a grouped format whose fraction part comes from the
                        // current culture.
                        range.NumberFormat = "#,##0." + Global.CurrentCultureFactionFormatForExcel;
                    }
                    else if (dotNetFormat.Equals("E"))
                    {
                        range.NumberFormat = "0.00E+00";
                    }
                    else if (dotNetFormat.Equals("e"))
                    {
                        range.NumberFormat = "0.00e+00";
                    }
                    else
                    {
                        range.NumberFormat = "0";
                    }
                }
            }
            catch (Exception)
            {
            }
            return range;
        }
    }
}
