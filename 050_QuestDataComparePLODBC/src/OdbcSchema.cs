using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLODBC
{
    /// <summary>
    /// A schema of the data source (or the database itself where there are none), holding tables and views.
    /// </summary>
    public class OdbcSchema : Database
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.Schema; }
        }
    }
}
