// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): what a report shows of
// its data. A subreport's records are the rows of the list handed to it that its record selection
// formula selects, one column for each public property and field of the record type; a field or
// picture shows the report title, a parameter's value or a column of the first row of a table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal static class Records
    {
        private static readonly Regex InList = new Regex(@"^\s*\{(?<table>[^.{}]+)\.(?<field>[^{}]+)\}\s+in\s+\[(?<values>.*)\]\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Literal = new Regex("\"(?<text>(?:[^\"]|\"\")*)\"");
        private static readonly Regex Reference = new Regex(@"^\{(?<parameter>\?)?(?<name>[^{}]+)\}$");

        /// <summary>
        /// The selected records of a report that was handed a list, or null.
        /// </summary>
        internal static DataTable Select(ReportDocument report)
        {
            IEnumerable records = report.DataSource as IEnumerable;
            if (records == null)
                return null;

            Type recordType = RecordType(records);
            List<MemberInfo> columns = recordType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.CanRead && property.GetIndexParameters().Length == 0)
                .Cast<MemberInfo>()
                .Concat(recordType.GetFields(BindingFlags.Public | BindingFlags.Instance))
                .ToList();

            DataTable table = new DataTable(TableName(recordType));
            foreach (MemberInfo column in columns)
            {
                Type type = ValueType(column);
                table.Columns.Add(column.Name, Nullable.GetUnderlyingType(type) ?? type);
            }

            Predicate<object> selected = Selection(report.RecordSelectionFormula, recordType, columns);
            foreach (object record in records)
            {
                if (selected(record))
                    table.Rows.Add(columns.Select(column => Value(column, record) ?? DBNull.Value).ToArray());
            }
            return table;
        }

        /// <summary>
        /// The value a field or picture shows: the report title, {?Parameter} or {Table.Column}.
        /// </summary>
        internal static object SourceValue(ReportDocument report, string source)
        {
            if (source == "ReportTitle")
                return report.SummaryInfo.ReportTitle;

            Match reference = Reference.Match(source ?? "");
            if (!reference.Success)
                return null;
            string name = reference.Groups["name"].Value;
            if (reference.Groups["parameter"].Success)
            {
                ParameterField parameter = report.dataDefinition.ParameterFields[name];
                return parameter == null || parameter.CurrentValues.Count == 0 ? null : parameter.CurrentValues[0].Value;
            }

            DataSet tables = report.DataSource as DataSet;
            int dot = name.IndexOf('.');
            if (tables == null || dot < 0 || !tables.Tables.Contains(name.Substring(0, dot)))
                return null;
            DataTable table = tables.Tables[name.Substring(0, dot)];
            string column = name.Substring(dot + 1);
            return table.Rows.Count == 0 || !table.Columns.Contains(column) ? null : table.Rows[0][column];
        }

        /// <summary>
        /// Every record when the formula is empty; else those whose field holds one of the values.
        /// </summary>
        private static Predicate<object> Selection(string formula, Type recordType, List<MemberInfo> columns)
        {
            if (string.IsNullOrWhiteSpace(formula))
                return record => true;

            Match match = InList.Match(formula);
            // Only the form {Table.Field} in ["value", ...] is understood here, and any other
            // formula throws FormatException, whereas Crystal Reports evaluates its full record
            // selection formula language.
            if (!match.Success)
                throw new FormatException("The record selection formula " + formula + " is not of the form {Table.Field} in [\"value\", ...].");
            if (!string.Equals(match.Groups["table"].Value, TableName(recordType), StringComparison.OrdinalIgnoreCase))
                throw new FormatException("The record selection formula " + formula + " names a table other than " + TableName(recordType) + ".");
            MemberInfo field = columns.Find(column => string.Equals(column.Name, match.Groups["field"].Value, StringComparison.OrdinalIgnoreCase));
            if (field == null)
                throw new FormatException("The record selection formula " + formula + " names a field that " + TableName(recordType) + " does not have.");

            HashSet<string> values = new HashSet<string>(Literal.Matches(match.Groups["values"].Value).Cast<Match>()
                .Select(literal => literal.Groups["text"].Value.Replace("\"\"", "\"")));
            return record => values.Contains(Convert.ToString(Value(field, record), CultureInfo.InvariantCulture));
        }

        private static Type RecordType(IEnumerable records)
        {
            Type list = records.GetType().GetInterfaces().Concat(new[] { records.GetType() })
                .FirstOrDefault(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            if (list != null)
                return list.GetGenericArguments()[0];
            object first = records.Cast<object>().FirstOrDefault();
            return first == null ? typeof(object) : first.GetType();
        }

        private static string TableName(Type recordType)
        {
            return recordType.FullName.Replace('.', '_');
        }

        private static Type ValueType(MemberInfo column)
        {
            PropertyInfo property = column as PropertyInfo;
            return property != null ? property.PropertyType : ((FieldInfo)column).FieldType;
        }

        private static object Value(MemberInfo column, object record)
        {
            PropertyInfo property = column as PropertyInfo;
            return property != null ? property.GetValue(record, null) : ((FieldInfo)column).GetValue(record);
        }
    }
}
