using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLODBC
{
    /// <summary>
    /// A Microsoft Access database through its ODBC driver.
    /// </summary>
    public class ServerAccess : ServerODBC
    {
        public override ServerType ServerType
        {
            get { return ServerType.Access; }
        }
    }
}
