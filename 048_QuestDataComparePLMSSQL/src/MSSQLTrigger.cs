using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// DML trigger of a table or view, or (Description mssqlDDLTrigger) DDL trigger of the database.
    /// </summary>
    public class MSSQLTrigger : DatabaseEntity
    {
        public string Description { get; set; }
        public bool Enabled { get; set; }

        public override SQLObject ItemType
        {
            get { return SQLObject.Trigger; }
        }
    }
}
