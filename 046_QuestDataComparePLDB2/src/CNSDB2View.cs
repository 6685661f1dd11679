/*
 * A view reuses all the column, data-scripting and trigger handling of CNSDB2ObjectWithColumns and
 * reports its item type as View.
 */
using Quest.DataCompare.PL;
using Enumerators = Quest.DataCompare.PL.Enumerators;
 
namespace Quest.DataCompare.PLDB2
{
    public class CNSDB2View : CNSDB2ObjectWithColumns
    {		
        #region IDataSchemaObject Members

        public override Enumerators.SQLObject ItemType
        {
            get
            {
                return Enumerators.SQLObject.View;
            }
        }
        #endregion
    }
}
