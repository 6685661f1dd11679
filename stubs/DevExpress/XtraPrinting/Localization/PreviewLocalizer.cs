// Stand-in for DevExpress: the captions of the print preview and exports; a replacement can be made Active.
using System.Collections.Generic;
using DevExpress.Utils.Localization;

namespace DevExpress.XtraPrinting.Localization
{
    public class PreviewLocalizer : XtraLocalizer<PreviewStringId>
    {
        static readonly Dictionary<PreviewStringId, string> texts = new Dictionary<PreviewStringId, string>
        {
            { PreviewStringId.Msg_FileSaveTitle, "Save As" },
            { PreviewStringId.LongFilter_CSV, "CSV Document" }, { PreviewStringId.LongFilter_HTM, "HTML Document" },
            { PreviewStringId.LongFilter_MHT, "MHT Document" }, { PreviewStringId.LongFilter_PDF, "PDF Document" },
            { PreviewStringId.LongFilter_RTF, "Rich Text Document" }, { PreviewStringId.LongFilter_TXT, "Text Document" },
            { PreviewStringId.LongFilter_XLS, "XLS Document" },
            { PreviewStringId.ShortFilter_BMP, "BMP Bitmap Format" }, { PreviewStringId.ShortFilter_EMF, "EMF Enhanced Windows Metafile" },
            { PreviewStringId.ShortFilter_GIF, "GIF Graphics Interchange Format" }, { PreviewStringId.ShortFilter_JPG, "JPEG File Interchange Format" },
            { PreviewStringId.ShortFilter_PNG, "PNG Portable Network Graphics Format" }, { PreviewStringId.ShortFilter_TIFF, "TIFF Tag Image File Format" },
            { PreviewStringId.ShortFilter_WMF, "WMF Windows Metafile" },
        };

        public static PreviewLocalizer Active { get; set; } = new PreviewLocalizer();
        public static string GetString(PreviewStringId id) => Active.GetLocalizedString(id);
        /// <summary>
        /// An id missing from the table gives the id's name here, whereas DevExpress has a default
        /// English text for every id.
        /// </summary>
        public virtual string GetLocalizedString(PreviewStringId id) { string s; return texts.TryGetValue(id, out s) ? s : id.ToString(); }
    }
}
