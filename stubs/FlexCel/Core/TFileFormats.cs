// Stand-in for TMS FlexCel (FlexCel.Core.TFileFormats).
namespace FlexCel.Core
{
    public enum TFileFormats
    {
        Xls,
        Xlsx
    }
}
