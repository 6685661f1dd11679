using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// Schema (compatibility level 90 and above), holding tables and views.
    /// </summary>
    public class MSSQLSchema : Database
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.Schema; }
        }
    }
}
