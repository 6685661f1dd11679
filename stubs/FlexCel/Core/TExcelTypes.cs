// Stand-in for TMS FlexCel (FlexCel.Core.TExcelTypes).
namespace FlexCel.Core
{
    public static class TExcelTypes
    {
        /// <summary>The kind of a value that XlsFile.GetCellValue returned.</summary>
        public static TCellType ObjectToCellType(object value)
        {
            if (value == null)
                return TCellType.Empty;
            if (value is double)
                return TCellType.Number;
            if (value is string)
                return TCellType.String;
            if (value is bool)
                return TCellType.Bool;
            if (value is TFormula)
                return TCellType.Formula;
            return TCellType.Unknown;
        }
    }
}
