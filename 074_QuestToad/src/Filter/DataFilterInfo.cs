using System;
using System.Runtime.Serialization;
using Quest.Toad.Settings;
using Quest.Toad.Trl;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// The filter of a table's data: the whole select statement that reads the filtered rows,
    /// either built from the grid's criteria or typed by the user (CustomSql).
    /// </summary>
    [Serializable]
    public sealed class DataFilterInfo : FilterInfo
    {
        private string sql;
        private bool customSql;

        public DataFilterInfo()
        {
        }

        public DataFilterInfo(SerializationInfo sinfo, StreamingContext sc)
        {
            ModuleSettings.CustomDeserializer(this, sinfo, sc);
        }

        /// <summary>The select statement; empty for no filter.</summary>
        public string Sql
        {
            get { return sql; }
            set { sql = value; }
        }

        /// <summary>True when the statement was typed by the user rather than built.</summary>
        public bool CustomSql
        {
            get { return customSql; }
            set { customSql = value; }
        }

        public override bool Unfiltered
        {
            get { return string.IsNullOrEmpty(sql); }
        }

        public override string GetSql()
        {
            return sql;
        }

        /// <summary>The filter applies to rows, so every object passes.</summary>
        public override bool IncludeTrl(ITrl trl)
        {
            return true;
        }

        public override void FromString(string str)
        {
            sql = str;
            customSql = true;
        }

        public override string ToString()
        {
            return sql;
        }

        public override object Clone()
        {
            DataFilterInfo copy = new DataFilterInfo();
            copy.sql = sql;
            copy.customSql = customSql;
            return copy;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ModuleSettings.CustomSerializer(this, info, context);
        }
    }
}
