/*
 * Writes one numeric cell into a spreadsheet range and picks its number format from the column
 * configuration and metadata. With a custom format, the value goes in as already-formatted text.
 * Otherwise the user's format letter decides, and when that is empty the column's native type,
 * scale and precision do. The format chosen then decides whether the value is stored as text or as
 * a value. GetValue unwraps provider objects that expose a Value property before writing.
 */
using System;
using System.Linq;
using Quest.Toad.Util;
using System.Reflection;
namespace Quest.Toad.ImportExport.Writers.ColumnFormat.FormatOperation
{
    class OracleColumnNumberFormatOperation : ColumnFormatOperationBase
    {
        public OracleColumnNumberFormatOperation(FastData.FastColumn column)
            : base(column)
        {
        }

        /// <summary>
        /// An object with a public Value property is replaced by that property's value, one level
        /// deep; anything else passes through unchanged.
        /// </summary>
        protected override object GetValue(object value)
        {
            var orgValue = value;
            PropertyInfo pi = orgValue.GetType().GetProperty("Value");
            if (pi != null)
                orgValue = pi.GetValue(orgValue, null);
            return orgValue;
        }
        public override Syncfusion.XlsIO.IMigrantRange GetFormatExcelRange(Syncfusion.XlsIO.IMigrantRange range, object value)
        {
            // DatabaseType from the extended properties takes precedence over the lower-cased CLR
            // type name, and NativeDataType in turn takes precedence over both.
            string dataType;
            string sqlDataType = Column.DataType.Name.ToLower();
            if (Column.ExtendedProperties.ContainsKey("DatabaseType"))
            {
                dataType = Column.ExtendedProperties["DatabaseType"].ToString();
            }
            else
            {
                dataType = sqlDataType;
            }

            string oracleDataType = Column.ExtendedProperties.Contains("NativeDataType") ? Column.ExtendedProperties["NativeDataType"].ToString() : dataType;
            // Compared below against G, N, F, E and e; an empty setting means the format is
            // derived from the column metadata.
            var formatSetting = ColumnConfigDefine.SettingFormat.Format;

            if (ColumnConfigDefine.CustomFormat)
            {
                //since the value was convert to text before output,donnt need to save as number now.
                range.Text = this.GetFormatText(value);//custom format text maybe error format,should use Text type not number
            }
            else
            {
                try
                {
                    // With no explicit setting, REAL, FLOAT and DECIMAL get a fixed five-decimal
                    // format. The comparison is exact and case-sensitive, so lower-case names from
                    // the CLR fallback never match it.
                    if (String.IsNullOrEmpty(formatSetting))
                    {
                        //Set format,can use this opertion to avoid error format(0.00000001263=>1.263E-08),
                        if (oracleDataType.Equals("REAL") || oracleDataType.Equals("FLOAT") || oracleDataType.Equals("DECIMAL"))
                        { range.NumberFormat = "[=0]0;0.00000"; }
                        else if (Column.ExtendedProperties.Contains("NumericScale"))
                        {
                            // A scale that does not parse stays 0 and gives the whole-number
                            // format. Example: scale 3 builds 000 and sets [=0]0;0.000, where the
                            // first section shows zero as a bare 0 and other values get three
                            // decimals.
                            int scale = 0;
                            int.TryParse(Column.ExtendedProperties["NumericScale"].ToString(), out scale);
                            if (scale > 0)
                            {
                                string format = string.Empty;
                                for (int i = 0; i < scale; i++)
                                {
                                    format = format + "0";
                                }
                                range.NumberFormat = "[=0]0;0." + format;
                            }
                            else
                            {
                                range.NumberFormat = "0";
                            }
                        }
                        else
                        {
                            range.NumberFormat = "0";
                        }
                        // Runs after the scale choice and overrides it. For example, precision 18
                        // switches the cell to the text format @ whatever the scale.
                        if (Column.ExtendedProperties.Contains("NumericPrecision"))
                        {
                            int precision;
                            int.TryParse(Column.ExtendedProperties["NumericPrecision"].ToString(), out precision);
                            if (precision > 15)
                            {
                                range.NumberFormat = "@";
                            }
                        }
                    }
                    else if (formatSetting.Equals("G"))
                    {
                        range.NumberFormat = "General";
                    }
                    else if (formatSetting.Equals("N") || formatSetting.Equals("F"))
                    {
                        // N and F share a grouped format whose decimal part comes from the current
                        // culture setting.
                        range.NumberFormat = "#,##0." + Global.CurrentCultureFactionFormatForExcel;
                    }
                    else if (formatSetting.Equals("E"))
                    {
                        range.NumberFormat = "0.00E+00";
                    }
                    else if (formatSetting.Equals("e"))
                    {
                        range.NumberFormat = "0.00e+00";
                    }
                    else
                    {
                        // Any other format letter falls back to whole numbers.
                        range.NumberFormat = "0";
                    }
                }
                catch
                {
                }
                // Reached even if setting the format threw above, in which case the range keeps
                // its earlier format. Text-format cells receive the string through Text and all
                // others through Value; both use the unwrapped value's string form.
                if (range.NumberFormat == "@")
                {
                    range.Text = GetValue(value).ToString();
                }
                else
                {
                    range.Value = GetValue(value).ToString();
                }
            }
            return range;

        }

    }
}
