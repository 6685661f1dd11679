/*
 * Marks a column-bearing SQL Server object as a view for callers.
 */
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    public class MSSQLView : MSSQLObjectWithColumns
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.View; }
        }
    }
}
