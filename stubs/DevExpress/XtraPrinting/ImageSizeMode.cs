// Stand-in for DevExpress: enum ImageSizeMode (printing and export).
namespace DevExpress.XtraPrinting
{
    public enum ImageSizeMode
    {
        Normal, StretchImage, AutoSize, CenterImage, ZoomImage
    }
}
