// Stand-in for DevExpress: enum PrintingSystemCommand (printing and export).
namespace DevExpress.XtraPrinting
{
    public enum PrintingSystemCommand
    {
        None, Print, PrintDirect, Watermark, ExportPdf, ExportHtm, ExportXls, ExportTxt
    }
}
