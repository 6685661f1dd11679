/*
 * Names the kinds of Excel provider the library distinguishes: one reads through OLE DB and one
 * through FlexCel.
 */
using System.Data.OleDb;

#region FlexCell namespace
#endregion Flexcell namespace

#region OleDB namespace
#endregion OleDB namespace

#region Interop Namespace
#endregion Interop Namespace

using Quest.DataCompare.PL;
#region FlexCell references
using FlexCel.Core;
#endregion FlexCell references



namespace Quest.DataCompare.PLExcel
{
    public enum ExcelProviderTypes
    {
        OleDb,
        FlexCell
    }
}
