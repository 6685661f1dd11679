using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// A cloud data service reached over the MySQL protocol.
    /// </summary>
    public class ServerCloudDatabase : ServerMySQL
    {
        public override ServerType ServerType
        {
            get { return ServerType.CloudDatabase; }
        }
    }
}
