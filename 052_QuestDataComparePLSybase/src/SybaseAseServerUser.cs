/*
 * A server user is modeled as a Database subclass that reports SQLObject.User as its item type.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseAseServerUser : Database
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.User; }
        }
    }
}
