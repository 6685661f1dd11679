/*
 * Adapts ObjectWithColumns to a worksheet. It builds a row-count query for the object, checks a
 * filter expression against a DataTable built from the object's column names, and holds the
 * DataSheet that describes the sheet.
 */
using Quest.DataCompare.PL;
using DataCompareOptions = Quest.DataCompare.PL.DataCompareOptions;

namespace Quest.DataCompare.PLExcel
{
    public class ExcelObjectWithColumns : ObjectWithColumns
    {
        private string m_CustomFilterText = "";
        private DataSheet m_DataSheet;

        public ExcelObjectWithColumns()
        {
        }

        public string CustomFilterText
        {
            get
            {
                return m_CustomFilterText;
            }
        }

        public override string GetQueryForRecordCount(string whereClause)
        {
            // A null or empty clause leaves out WHERE; with "Id > 5", the query ends in WHERE Id >
            // 5 after the quoted parent and object names joined by a dot.
            string retVal = "SELECT COUNT(*) FROM " + Parent.NameQuoted + "." + NameQuoted;
            if (string.IsNullOrEmpty(whereClause) == false)
            {
                retVal += " WHERE " + whereClause;
            }
            return retVal;
        }

        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            // Each column is added by name only, so every column is a string column, and the table
            // has no rows. Only what DataTable.Select checks while parsing and binding the filter
            // can fail here, such as syntax errors or unknown column names.
            System.Data.DataTable dummyDT = new System.Data.DataTable(Name);

            foreach (ObjectColumn column in Columns.Values)
            {
                dummyDT.Columns.Add(column.Name);
            }
            try
            {
                dummyDT.Select(filterText);
            }
            catch (System.Exception e)
            {
                // The exception text goes back to the caller instead of propagating.
                errorMessage = e.Message;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
        {
        }

        public override void ScriptInsert(SyncContext context, DataCompareOptions.SynchOptions SyncOptions, ScriptKeeper sk)
        {
        }

        public override void ScriptUpdate(SyncContext context, DataCompareOptions.SynchOptions SyncOptions, ScriptKeeper sk)
        {
        }

        public override void ScriptDelete(SyncContext context, DataCompareOptions.SynchOptions SyncOptions, ScriptKeeper sk)
        {
        }

        public DataSheet DataSheet 
        {
            get { return m_DataSheet; }
            set { m_DataSheet = value; }
        }
     
    }
}
