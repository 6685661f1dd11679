using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// View class
    /// </summary>
    public class CNSMView : MySQLObjectWithColumns
    {
        /// <summary>
        /// returns what it is - View
        /// </summary>
        public override SQLObject ItemType
        {
            // Marks this entity as a view, not a table.
            get
            {
                return SQLObject.View;
            }
        }
    }
}
