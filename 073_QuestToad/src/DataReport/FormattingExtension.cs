/*
 * Supplies the report designer's icons to the plugin system through IAssemblyExtension.
 * GetIconsType returns the type of the Icons enum, and GetImageList builds a 16x16 image list from
 * the images of a temporary DevExpress report designer bar manager.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Design;
using DevExpress.XtraReports.UserDesigner;
using Quest.Toad.Util;
using Quest.Toad.Plugin;

namespace Quest.Toad.DataReport
{
    public sealed class FormattingExtension : IAssemblyExtension
    {
        public FormattingExtension()
        {
        }

        #region IAssemblyExtension Members

        public object GetIconsType()
        {
            return typeof(Icons);
        }

        /// <summary>
        /// Members take the default values 0 upward in declaration order.
        /// </summary>
        public enum Icons
        {
            FormatBold,
            FormatItalic,
            FormatUnderline,
            FormatForeColor,
            FormatBackColor,
            FormatAlignLeft,
            FormatCenter,
            FormatAlignRight,
            FormatJustify,
            ReportOpenFile,
            ReportSaveFile,
            ReportCut,
            ReportCopy,
            ReportPaste,
            ReportUndo,
            ReportRedo,
            ReportAlignToGrid,
            ReportAlignLeft,
            ReportAlignVerticalCenters,
            ReportAlignRight,
            ReportAlignTop,
            ReportAlignHorizontalCenters,
            ReportAlignBottom,
            ReportSizeToControlWidth,
            ReportSizeToGrid,
            ReportSizeToControlHeight,
            ReportSizeToControl,
            ReportHorizSpaceMakeEqual,
            ReportHorizSpaceIncrease,
            ReportHorizSpaceDecrease,
            ReportHorizSpaceConcatenate,
            ReportVertSpaceMakeEqual,
            ReportVertSpaceIncrease,
            ReportVertSpaceDecrease,
            ReportVertSpaceConcatenate,
            ReportCenterHorizontally,
            ReportCenterVertically,
            ReportBringToFront,
            ReportSendToBack
        }

        public ImageList GetImageList()
        {
            // The bar manager is created only to read its Images and is disposed when the method
            // returns; the caller owns the returned ImageList.
            using (XRDesignBarManager barManager = new XRDesignBarManager())
            {
                ImageList imageList = new ImageList();
                // Images added to the list are stored at 16x16, and their magenta pixels are drawn
                // as transparent.
                imageList.ImageSize = new System.Drawing.Size(16, 16);
                imageList.TransparentColor = System.Drawing.Color.Magenta;
                // Images are added in the order barManager.Images enumerates them.
                foreach (System.Drawing.Image image in barManager.Images)
                {
                    imageList.Images.Add(image);
                }
                return imageList;
            }
        }

        #endregion
    }
}
