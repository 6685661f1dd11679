// Stand-in for DevExpress: enum PreviewStringId (printing and export).
namespace DevExpress.XtraPrinting.Localization
{
    public enum PreviewStringId
    {
        Msg_FileSaveTitle, LongFilter_CSV, LongFilter_HTM, LongFilter_MHT, LongFilter_PDF, LongFilter_RTF, LongFilter_TXT, LongFilter_XLS, ShortFilter_BMP, ShortFilter_EMF, ShortFilter_GIF, ShortFilter_JPG, ShortFilter_PNG, ShortFilter_TIFF, ShortFilter_WMF
    }
}
