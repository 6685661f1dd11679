// Stand-in for DevExpress: enum TextExportMode (printing and export).
namespace DevExpress.XtraPrinting
{
    public enum TextExportMode
    {
        Value, Text
    }
}
