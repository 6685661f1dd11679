using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// Database user; below compatibility level 90 it owns tables and views.
    /// </summary>
    public class MSSQLServerUser : Database
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.User; }
        }
    }
}
