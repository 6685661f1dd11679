using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// An Oracle view: the shared Oracle base tagged with the View item type.
    /// </summary>
    public class OracleView : OracleObjectWithColumns
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.View; }
        }
    }
}
