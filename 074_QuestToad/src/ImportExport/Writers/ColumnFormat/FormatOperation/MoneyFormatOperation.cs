/*
 * Turns SqlMoney column values into decimals and writes them into a spreadsheet range. Shorter
 * values become numbers with a dollar format; longer ones are written as text. GetValue yields
 * zero for anything that is not a non-null SqlMoney.
 */
using System;
using System.Data.SqlTypes;
using Quest.FastData;
using Syncfusion.XlsIO;

namespace Quest.Toad.ImportExport.Writers.ColumnFormat.FormatOperation
{
    internal class MoneyFormatOperation : ColumnFormatOperationBase
    {
        public MoneyFormatOperation(FastColumn column) : base(column)
        {

        }

        protected override object GetValue(object value)
        {
            decimal result = default(decimal);
            if (value is SqlMoney && !((SqlMoney)(value)).IsNull)
            {
                var u = (SqlMoney)(value);
                result = u.ToDecimal();

                // At the type's limits the value is rounded toward zero to a whole number: Floor
                // at MaxValue, Ceiling at MinValue.
                if ((SqlMoney)(value) >= SqlMoney.MaxValue)
                {
                    result = Decimal.Floor(result);
                }
                else if ((SqlMoney)(value) <= SqlMoney.MinValue)
                {
                    result = Decimal.Ceiling(result);
                }

            }
            return result;
        }

        public override IMigrantRange GetFormatExcelRange(IMigrantRange range, Object value)
        {
            string strValue = GetValue(value).ToString();
            // A string over 15 characters is written as text instead of parsed into a double,
            // which holds only about 15 significant digits.
            if (strValue.Length > 15)
            {
                range.Text = GetValue(value).ToString();
            }
            else
            {

                // Double.Parse and the decimal ToString above both use the current culture, so the
                // text parses back.
                range.Number = Double.Parse(strValue);
                string format = ColumnConfigDefine.SettingFormat.Format;

                // The configured .NET format code picks the Excel mask. N2 gives thousands
                // separators and two decimals, and F4 gives four decimals without separators. Any
                // other code gets plain two decimals.
                if (format.Equals("N2"))
                {
                    range.NumberFormat = @"$#,##0.00";
                }
                else if (format.Equals("F4"))
                {
                    range.NumberFormat = @"$0.0000";
                }
                else if (format.Equals("N4"))
                {
                    range.NumberFormat = @"$#,##0.0000";
                }
                else
                {
                    range.NumberFormat = @"$0.00";
                }
            }

            return range;
        }

    }
}
