/*
 * Gives FastData objects fixed answers for SQL-based features: every custom filter is accepted
 * with no error, the record-count query is empty, and no data is scripted to SQL.
 */
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLFastData
{
    public class FastDataObjectWithColumns : ObjectWithColumns
    {
        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

        public override string GetQueryForRecordCount(string whereClause)
        {
            return string.Empty;
        }

        protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
        {
        }
    }
}
