/*
 * An ODBC table: the shared ODBC base tagged with the Table item type.
 */
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLODBC
{
    public class OdbcTable : OdbcObjectWithColumns
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }
    }
}
