/*
 * Chooses number, date, integer and money formatting for exported columns. Each entry point first
 * reduces a column's type to an ExportColumnDataType, either from the CLR type of a FastColumn or
 * from a TRL type name. It then picks a default config define for that category, or a format
 * operation that turns values into text or Excel cells. Unknown categories yield null, so callers
 * get no control or operation for such columns.
 */
using System;
using Quest.FastData;
using System.Data.SqlTypes;
using Quest.Toad.ImportExport.Writers.ColumnFormat.ColumnDefine;
using Quest.Toad.ImportExport.Writers.ColumnFormat.FormatOperation;

namespace Quest.Toad.ImportExport.Writers.ColumnFormat
{
    internal class ColumnFormatFactory
    {
        public static ConfigDefineControl GetConfigDefineControl(FastColumn column, ConfigDefineBase value, bool isExcelFormat)
        {
            // Returns null when no value is passed and no default can be derived, because the
            // column is null or its type is unknown; a passed value is wrapped even for a null
            // column.
            ConfigDefineControl configDefine = null;
            if (column != null)
            {
                ExportColumnDataType type = GetTypeValue(column.DataType);
                if (value == null)
                {
                    value = ColumnFormatFactory.GetConfigDefineByDataType(type);
                    // For Excel output a number default, which Number and OracleNumber both
                    // produce, is swapped for ExcelNumberConfigDefine; a value passed in by the
                    // caller is not swapped.
                    if (value is NumberConfigDefine)
                    {
                        if (isExcelFormat)
                        {
                            value = new ExcelNumberConfigDefine();
                        }
                    }
                }
            }
            if (value != null)
                configDefine = new ConfigDefineControl(value);
            return configDefine;
        }

        public static ConfigDefineControl GetConfigDefineControlByTrlType(string type, ConfigDefineBase value, bool isExcelFormat)
        {
            ConfigDefineControl configDefine = null;
            // Same flow as GetConfigDefineControl, but the category comes from a type name, so
            // there is no null column case.
            ExportColumnDataType dataType = GetTypeValueByTrlType(type);
            if (value == null)
            {
                value = ColumnFormatFactory.GetConfigDefineByDataType(dataType);
                if (value is NumberConfigDefine)
                {
                    if (isExcelFormat)
                    {
                        value = new ExcelNumberConfigDefine();
                    }
                }
            }
            if (value != null)
                configDefine = new ConfigDefineControl(value);
            return configDefine;
        }

        private static ConfigDefineBase GetConfigDefineByDataType(ExportColumnDataType type)
        {
            ConfigDefineBase configDefine = null;
            // OracleNumber shares NumberConfigDefine with Number, while the format operations
            // below keep the two apart; Unknow yields null.
            switch (type)
            {
                case ExportColumnDataType.DateTime:
                    configDefine = new DateTimeConfigDefine();
                    break;
                case ExportColumnDataType.Number:
                    configDefine = new NumberConfigDefine();
                    break;
                case ExportColumnDataType.Integer:
                    configDefine = new IntegerConfigDefine();
                    break;
                case ExportColumnDataType.OracleNumber:
                    configDefine = new NumberConfigDefine();
                    break;
                case ExportColumnDataType.Money:
                    configDefine = new MoneyConfigDefine();
                    break;
                default:
                    break;
            }
            return configDefine;
        }
        public static ConfigDefineBase GetConfigDefineByName(string name)
        {
            // Matches by suffix so a fully qualified type name works; any name ending in
            // NumberConfigDefine, such as ExcelNumberConfigDefine, returns a plain
            // NumberConfigDefine, and an unmatched name returns null.
            if (name.EndsWith("DateTimeConfigDefine"))
                return new DateTimeConfigDefine();
            else if (name.EndsWith("NumberConfigDefine"))
                return new NumberConfigDefine();
            else if (name.EndsWith("IntegerConfigDefine"))
                return new IntegerConfigDefine();
            else if (name.EndsWith("MoneyConfigDefine"))
                return new MoneyConfigDefine();
            return null;
        }
        

        public static ColumnFormatOperationBase GetFormatOperation(FastColumn column)
        {
            ColumnFormatOperationBase column_format_op = null;
            if (column != null)
            {
                ExportColumnDataType type = GetTypeValue(column.DataType);
                // Each operation keeps the column and later reads its config define from it; a
                // null column or the Unknow category gives null.
                switch (type)
                {
                    case ExportColumnDataType.DateTime:
                        column_format_op = new DateTimeFormatOperation(column);
                        break;
                    case ExportColumnDataType.Integer:
                        column_format_op = new IntegerFormatOperation(column);
                        break;
                    case ExportColumnDataType.OracleNumber:
                        column_format_op = new OracleColumnNumberFormatOperation(column);
                        break;
                    case ExportColumnDataType.Number:
                        column_format_op = new NumberFormatOperation(column);
                        break;
                    case ExportColumnDataType.Money:
                        column_format_op = new MoneyFormatOperation(column);
                        break;
                    default:
                        break;
                }
            }
            return column_format_op;
        }

        /// <summary>
        /// AseDecimal and OracleNumber are recognised by type name, so their provider assemblies
        /// need not be referenced here; the OracleNumber test ignores case.
        /// </summary>
        private static ExportColumnDataType GetTypeValue(Type type)
        {
            // Both Sql wrapper types and plain CLR integers count as Integer; types not listed,
            // such as float, byte or SqlSingle, fall to Unknow.
            if (type == typeof(SqlInt16) || type == typeof(SqlInt32) || type == typeof(SqlInt64) || type == typeof(int)
                || type == typeof(System.Int16) || type == typeof(System.Int64) || type == typeof(System.Int32))
                return ExportColumnDataType.Integer;
            else if (type == typeof(decimal) || type == typeof(double) || type == typeof(SqlDecimal) || type == typeof(SqlDouble)
                || type.Name.Contains("AseDecimal"))
                return ExportColumnDataType.Number;
            else if (type == typeof(DateTime) || type == typeof(SqlDateTime))
                return ExportColumnDataType.DateTime;
            else if (type == typeof(SqlMoney))
                return ExportColumnDataType.Money;
            else if (type.Name.Equals("OracleNumber", StringComparison.InvariantCultureIgnoreCase))
                return ExportColumnDataType.OracleNumber;
            else
                return ExportColumnDataType.Unknow;
        }

        private static ExportColumnDataType GetTypeValueByTrlType(string type)
        {
            // Lower-casing first makes the prefix tests case-insensitive, and the tests run in the
            // order Integer, Number, Money, DateTime.
            type = type.ToLower();
            // Prefixes let sized or qualified names match, e.g. int(11) or bigint unsigned map to
            // Integer.
            if (type.StartsWith("int") || type.StartsWith("bigint") || type.StartsWith("smallint")
                || type.StartsWith("tinyint") || type.StartsWith("integer") || type.StartsWith("autonumber") || type.StartsWith("mediumint"))
                return ExportColumnDataType.Integer;
            if (type.StartsWith("decimal") || type.StartsWith("numeric") || type.StartsWith("double") ||
                type.StartsWith("float") || type.StartsWith("number"))
                return ExportColumnDataType.Number;
            // money matches anywhere, so smallmoney also maps to Money, while currency must match
            // exactly.
            if (type.Contains("money") || type == "currency")
                return ExportColumnDataType.Money;
            // Any name starting with date, such as datetime or datetime2, is DateTime;
            // smalldatetime and time need exact matches, so timestamp stays Unknow.
            if (type.StartsWith("date") || type == "smalldatetime" || type == "time")
                return ExportColumnDataType.DateTime;
            return ExportColumnDataType.Unknow;
        }
    }
}
