// Stand-in for DevExpress: enum PageInfo (printing and export).
namespace DevExpress.XtraPrinting
{
    public enum PageInfo
    {
        None, Number, NumberOfTotal, RomNumber, DateTime, UserName
    }
}
