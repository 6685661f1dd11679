/*
 * An ODBC view: the shared ODBC base tagged with the View item type.
 */
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLODBC
{
    public class OdbcView : OdbcObjectWithColumns
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.View; }
        }
    }
}
