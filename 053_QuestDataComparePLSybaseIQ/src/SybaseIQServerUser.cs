/*
 * Represents a server user as a Database object reporting item type User, so it can stand where a
 * database or schema entry is expected.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using System.Data.SqlClient;
using System.Data.Common;
using iAnywhere.Data.SQLAnywhere;

namespace Quest.DataCompare.PLSybaseIQ 
{
    public class SybaseIQServerUser : Quest.DataCompare.PL.Database
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.User; }
        }
    }
}
