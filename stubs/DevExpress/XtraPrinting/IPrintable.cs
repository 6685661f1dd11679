// Stand-in for DevExpress: a control a print link can print (grid, chart, pivot grid).
namespace DevExpress.XtraPrinting
{
    public interface IPrintable
    {
    }
}
