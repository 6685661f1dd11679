using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// The program's local storage, a MySQL database.
    /// </summary>
    public class ServerLocalStorage : ServerMySQL
    {
        public override ServerType ServerType
        {
            get { return ServerType.LocalStorage; }
        }
    }
}
