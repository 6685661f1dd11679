using iAnywhere.Data.SQLAnywhere;

namespace Quest.DataCompare.PLSybaseIQ
{
    /// <summary>
    /// The command the shared compare code reads rows through: an SACommand on the connection.
    /// </summary>
    public class SybaseCommandWrapper : SACommand
    {
        public SybaseCommandWrapper(string commandText, SAConnection connection) : base(commandText, connection)
        {
        }
    }
}
