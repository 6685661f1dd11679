/*
 * The single table of a FastData model, reporting its kind as FastDataTable.
 */
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLFastData
{
    public class FastDataTable : FastDataObjectWithColumns 
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.FastDataTable; }
        }
    }
}
