/*
 * Lists the indexes of one MySQL schema as a filterable tree node. The constructor reads the
 * schema from the node's path and binds it as the only SQL parameter. Init must register the
 * version-specific queries before the list runs. Each result row becomes a child index node. The
 * child's icon reflects primary, unique or non-unique status, and its path adds the encoded table
 * and index names to this node's location.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl
{
    public sealed class IndexSchemaListTrl : FilteredSqlTrl, ITrlImages, ITrlHelpTopic, ITrlExtraColumnsAvailable
    {
        public override System.Type FilterInfoType
        {
            get
            {
                return typeof(Quest.Toad.MySQL.Filter.IndexSchemaFilterInfo);
            }
        }

        public IndexSchemaListTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
            this.Sql = CommonSql.ListIndexes;
            TrlParser trlInfo = new TrlParser(trl);
            // The schema fills the :f1 placeholder in whichever registered ListIndexes query is
            // used.
            this.Parameters = new object[] { trlInfo.Schema };
            this.Description = Global.GetString(typeof(IndexSchemaListTrl), "Indexes {0}", new object[] { trlInfo.Schema });
        }        

        protected override object EncapsulateData(object data)
        {
            // The raw query result is wrapped in an index list cache bound to this node.
            return new LiveCache.IndexListCache(this, data);
        }

        public override string Name
        {
            get
            {
                return Global.GetString(typeof(IndexSchemaListTrl), "Indexes", new object[0]);
            }
        }        

        protected override ITrl CreateTrl(FastRow row)
        {
            string indexName = MySQLConnection.DecodeRaw(Connection, row, (int)IndexListIndex.IndexName);
            // An index named PRIMARY gets the primary key icon. Otherwise a non_unique value of
            // "0" means unique, and any other value means non-unique.
            int iconIndex =
                (indexName == "PRIMARY")
                ? (int)TrlMySQLImageList.PrimaryKeyIndex
                : (MySQLConnection.DecodeRaw(Connection, row, (int)IndexListIndex.NonUnique) == "0") ? (int)TrlMySQLImageList.UniqueIndex : (int)TrlMySQLImageList.NonUniqueIndex;
            string tableName = MySQLConnection.DecodeRaw(Connection, row, (int)IndexListIndex.TableName);
            // For location "L", table "t" and index "i", the path is "L/t/i", with each name
            // passed through TrlParser.Encode first.
            return new IndexTrl(iconIndex, string.Format("{0}/{1}/{2}", Location, TrlParser.Encode(tableName), TrlParser.Encode(indexName)), Connection);
        }

        public static void Init()
        {
            // DISTINCT collapses the per-column rows of information_schema.statistics to one row
            // per table, index and uniqueness flag. The 5.1.0 variant instead compares schema
            // names with lower() on both sides.
            CommonSql.ListIndexes.Add("SELECT {{Count(Start)}} * {{Count(End)}} FROM (SELECT DISTINCT table_name, index_name, non_unique FROM information_schema.statistics WHERE table_schema = :f1 {{Filter}}) a", "MySQL", "5.0.3");
            CommonSql.ListIndexes.Add("SELECT {{Count(Start)}} * {{Count(End)}} FROM (SELECT DISTINCT table_name, index_name, non_unique FROM information_schema.statistics WHERE lower(table_schema) = lower(:f1) {{Filter}}) a", "MySQL", "5.1.0");
            CommonSql.ListIndexes.Add("SELECT {{Count(Start)}} * {{Count(End)}} FROM (SELECT DISTINCT table_name, index_name, non_unique FROM information_schema.statistics WHERE table_schema = :f1 {{Filter}}) a", "MySQL", "5.1.51");
        }

        #region ITrlImages Members

        public int ImageIndex
        {
            get { return (int)TrlMySQLImageList.SchemaIndexes; }
        }

        public int SelectedImageIndex
        {
            get { return ImageIndex; }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

        #endregion
        #region ITrlHelpTopic Members

        public string HelpTopic
        {
            get
            {
                return @"Indexes\Indexes.htm";
            }
        }

        public string HelpFile
        {
            get
            {
                return "TS10.chm";
            }
        }

        #endregion

        #region ITrlExtraColumnsAvailable Members

        public List<TrlExtraColumn> ExtraColumnsAvailable
        {
            get
            {
                List<TrlExtraColumn> result = new List<TrlExtraColumn>();
                // The only extra column offered is the table name, keyed by its column position
                // written as a string.
                result.Add(new SimpleExtraColumn(Global.GetString(typeof(IndexSchemaListTrl), "Table", new object[0]), ((int)IndexListIndex.TableName).ToString(), false));
                return result;
            }
        }

        #endregion
    }
}
