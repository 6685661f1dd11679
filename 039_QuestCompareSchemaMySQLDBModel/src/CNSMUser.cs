using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// A server account; its name is 'user'@'host' as GRANT statements write it.
    /// </summary>
    public class CNSMUser : CNSMNode
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.SERVER_USER; }
        }
    }
}
