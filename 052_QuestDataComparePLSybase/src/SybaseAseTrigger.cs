/*
 * A trigger entity that carries its owner name and reports SQLObject.Trigger as its item type for
 * the shared object model.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseAseTrigger : DatabaseEntity
    {
        public string Owner
        {
            get;
            set;
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Trigger; }
        }
    }
}
