/*
 * A view reuses the shared column-object behavior and only reports SQLObject.View as its type.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseAseView : SybaseAseObjectWithColumns
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.View; }
        }
    }
}
