/*
 * A trigger entry that carries its owner name and reports item type Trigger.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybaseIQ 
{
    public class SybaseIQTrigger : DatabaseEntity
    {
        public string Owner { get; set; }
        
        #region Overrides

        public override SQLObject ItemType
        {
            get {return SQLObject.Trigger; }
        }
        #endregion
    }
}
