using System.Data.OleDb;
using Quest.DataCompare.Gui;

#region FlexCell namespace
using Quest.DataCompare.PLExcel.ExcelSheet;
using Quest.DataCompare.PLExcel.XceedZip;
#endregion Flexcell namespace

#region OleDB namespace
using Quest.DataCompare.PLExcel.OleDbSheet;
#endregion OleDB namespace

#region Interop Namespace
using Quest.DataCompare.PLExcel.ExcelInterop;
#endregion Interop Namespace

using Quest.DataCompare.PL;
#region FlexCell references
using FlexCel.Core;
using FlexCel.Render;
#endregion FlexCell references



namespace Quest.DataCompare.PLExcel
{
    /// <summary>
    /// Spreadsheet reader kinds a caller can choose; the numeric values follow declaration order,
    /// so OleDb is 0 and FlexCell is 1.
    /// </summary>
    public enum ExcelProviderTypes
    {
        OleDb,
        FlexCell
    }
}
