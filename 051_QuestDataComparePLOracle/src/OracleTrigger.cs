using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Trigger of a table, view or (parent the database) schema.
    /// </summary>
    public class OracleTrigger : DatabaseEntity
    {
        public string ActionType { get; set; }
        public string Description { get; set; }
        public string Text { get; set; }
        public bool Enabled { get; set; }
        public string ReferencingNames { get; set; }
        public string WhenClause { get; set; }

        public override SQLObject ItemType
        {
            get { return SQLObject.Trigger; }
        }
    }
}
