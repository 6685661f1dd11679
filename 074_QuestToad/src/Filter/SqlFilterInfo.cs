/*
 * Builds the SQL condition text that a server-side name filter adds to a list statement. GetSql
 * either wraps the user's CustomSql in parentheses or joins up to three kinds of condition. The
 * first is the name column followed by the base class's condition text. The second is one
 * condition for each [SqlFilterColumn] property that holds an active nested FilterInfo. The third
 * is one IN list for each nonzero flags property. Callers should check Unfiltered first, because
 * GetSql returns null when nothing applies. The copy constructor, Clone and Equals carry the two
 * custom-SQL fields along with the base state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Quest.Toad.Settings;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// A name filter the server applies: the name condition on GetColumnName() plus one
    /// condition for each property marked [SqlFilterColumn] (a filter of its own, or flags whose
    /// values carry [SqlLiteral]), or the user's own condition. GetSql gives the conditions as
    /// " AND ..." text for the {{Filter}} place of a list statement.
    /// </summary>
    [Serializable]
    public class SqlFilterInfo : SimpleFilterInfo
    {
        /// <summary>
        /// When true, customSql replaces every built condition; an empty customSql then makes the
        /// filter count as unfiltered, whatever else is set.
        /// </summary>
        private bool useCustomSql;
        private string customSql;

        public SqlFilterInfo()
        {
        }

        public SqlFilterInfo(SqlFilterInfo copy)
            : base(copy)
        {
            useCustomSql = copy.useCustomSql;
            customSql = copy.customSql;
        }

        public SqlFilterInfo(SerializationInfo sinfo, StreamingContext sc)
        {
            // No field is set here directly; every value comes from
            // ModuleSettings.CustomDeserializer.
            ModuleSettings.CustomDeserializer(this, sinfo, sc);
        }

        /// <summary>The name column, lowered for case-insensitive filters.</summary>
        protected virtual string GetColumnName()
        {
            // Callers append the text from base.GetSql() right after this column expression, so a
            // case-insensitive filter compares against the lowered name.
            return CaseSensitive ? "name" : "LOWER(name)";
        }

        /// <summary>True when the user's condition replaces the built ones.</summary>
        public bool UseCustomSql
        {
            get { return useCustomSql; }
            set { useCustomSql = value; }
        }

        public string CustomSql
        {
            get { return customSql; }
            set { customSql = value; }
        }

        public override bool Unfiltered
        {
            get
            {
                // In custom mode only the custom text matters; built and column conditions are
                // ignored even when they are set.
                if (useCustomSql)
                    return string.IsNullOrEmpty(customSql);
                // Both the base name condition and the reflected column conditions must be empty;
                // this walks every public property on each call.
                return base.Unfiltered && ColumnConditions().Count == 0;
            }
        }

        public override string GetSql()
        {
            if (Unfiltered)
                return null;
            if (useCustomSql)
                return " AND (" + customSql + ")";
            StringBuilder sql = new StringBuilder();
            // The base name condition is skipped when the base is unfiltered, so the text may
            // begin with a column condition; every piece starts with " AND ".
            if (!base.Unfiltered)
                sql.Append(" AND ").Append(GetColumnName()).Append(base.GetSql());
            foreach (string condition in ColumnConditions())
                sql.Append(" AND ").Append(condition);
            return sql.ToString();
        }

        private List<string> ColumnConditions()
        {
            List<string> conditions = new List<string>();
            // GetProperties on the runtime type includes the properties that subclasses declare.
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                SqlFilterColumnAttribute column = (SqlFilterColumnAttribute)Attribute.GetCustomAttribute(property, typeof(SqlFilterColumnAttribute));
                if (column == null)
                    continue;
                object value = property.GetValue(this, null);
                FilterInfo filter = value as FilterInfo;
                if (filter != null)
                {
                    if (!filter.Unfiltered)
                    {
                        IFilterCase filterCase = filter as IFilterCase;
                        // The lowered column name is used only when the nested filter implements
                        // IFilterCase, is case-insensitive, and the attribute supplies
                        // LowerColumnName; otherwise ColumnName is used.
                        string name = filterCase != null && !filterCase.CaseSensitive && column.LowerColumnName != null ? column.LowerColumnName : column.ColumnName;
                        conditions.Add(name + filter.GetSql());
                    }
                }
                else if (value is Enum && Convert.ToInt64(value) != 0)
                {
                    // Example: fields with values 1, 2 and 4 carry literals x, y and z, and the
                    // value is 5. Then 5&1==1 and 5&4==4 match, while 5&2 is 0, so the result is
                    // "col IN (x, z)".
                    List<string> literals = new List<string>();
                    foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        // A combined field such as 3 matches only when all of its bits are set,
                        // and a zero field is always skipped.
                        long flag = Convert.ToInt64(field.GetValue(null));
                        SqlLiteralAttribute literal = (SqlLiteralAttribute)Attribute.GetCustomAttribute(field, typeof(SqlLiteralAttribute));
                        if (flag != 0 && literal != null && (Convert.ToInt64(value) & flag) == flag)
                            literals.Add(literal.Literal);
                    }
                    conditions.Add(column.ColumnName + " IN (" + string.Join(", ", literals.ToArray()) + ")");
                }
            }
            return conditions;
        }

        public override object Clone()
        {
            return new SqlFilterInfo(this);
        }

        public override int GetHashCode()
        {
            // The hash uses only the base state, which stays consistent with Equals because equal
            // objects also have equal base state.
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            SqlFilterInfo other = obj as SqlFilterInfo;
            // Custom text is compared by value with string ==, so two nulls are equal but null and
            // "" are not.
            return other != null && base.Equals(obj) && useCustomSql == other.useCustomSql && customSql == other.customSql;
        }
    }
}
