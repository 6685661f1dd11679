/*
 * Describes one foreign key by the owner, table, database and ordered column lists on its
 * referencing and referenced sides. SybaseIQTable reads these to script dropping the key and
 * adding it back.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybaseIQ 
{
    public class SybaseIQForeignKey : DatabaseEntity
    {
        public string ReferencedOwner { get; set; }
        public string ReferencedTableName { get; set; }
        public List<string> ReferencedColumns { get;set; }
        public string ReferencedDatabaseName { get; set; }
        public string ReferencingTableName { get;set; }
        public List<string> ReferencingColumns { get; set; }
        public string ReferencingOwner { get; set; }
        public string ReferencingDatabaseName { get; set; }

        #region Overrides

        public override SQLObject ItemType
        {
            get {return SQLObject.ForeignKey; }
        }

        public override void OnCreated()
        {
            // Both column lists start empty, so they must be filled before the add-key script
            // runs; base initialisation follows.
            ReferencingColumns = new List<string>();
            ReferencedColumns = new List<string>();
            base.OnCreated();
        }

        #endregion
    }
}
