/*
 * Declares the Excel worksheet object kind: a column-bearing object whose ItemType always reports
 * SQLObject.ExcelSheet.
 */
namespace Quest.DataCompare.PLExcel
{
    /// <summary>
    /// Excel Table
    /// </summary>
    public class ExcelTable : ExcelObjectWithColumns
    {
        public override Quest.DataCompare.PL.Enumerators.SQLObject ItemType
        {
            get 
            {
                return Quest.DataCompare.PL.Enumerators.SQLObject.ExcelSheet;
            }
        }
    }
}
