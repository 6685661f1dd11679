/*
 * Prints, previews, copies and exports the contents of a DevExpress GridControl. Two paths exist:
 * the report overloads hand the grid's data and two server objects to the overridable FillReport
 * and then print or preview the given XtraReport, while the plain overloads attach the grid to
 * GridLink, render it into PrintSystemCore and work on that document. GridLink and PrintSystemCore
 * must both be assigned before any plain overload or SaveAs runs, since they are read without
 * checks. SaveAs renders the document first so ExecExport can use its name as the default file
 * name, and the filter string the user picks then selects the writer in ExportTo.
 */
using System;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraExport;
using System.Collections;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using System.Runtime.InteropServices;
using DevExpress.XtraReports.UI;

namespace Quest.Compare.General.UI
{
    /// <summary>
    /// Summary for CNSPrintCore
    /// </summary>
    public class CNSPrintCore
    {
        #region Declarations
        /// <summary>
        /// Shared by the plain print, preview and save paths: GridLink renders into it, and
        /// ExecExport reads its document name for the suggested file name.
        /// </summary>
        private PrintingSystem m_PrintSystemCore = null;
        private WhoUseIt m_UsedBy;
        /// <summary>
        /// Link that turns the assigned grid into printable pages; its Component is overwritten
        /// with the grid on each plain print, preview or save call.
        /// </summary>
        private DevExpress.XtraPrinting.PrintableComponentLink m_GridLink = null;
        #endregion Declarations

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CNSPrintCore()
        {
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// PrintSystemCore property
        /// </summary>
        public PrintingSystem PrintSystemCore
        {
            get { return m_PrintSystemCore; }
            set
            {
                if (m_PrintSystemCore != value)
                {
                    m_PrintSystemCore = value;
                }
            }
        }
        /// <summary>
        /// UsedBy property
        /// </summary>
        public WhoUseIt UsedBy
        {
            get { return m_UsedBy; }
            set { m_UsedBy = value; }
        }

        public PrintableComponentLink GridLink
        {
            get { return m_GridLink; }
            set
            {
                if (m_GridLink != value)
                {
                    m_GridLink = value;
                }
            }
        }
        #endregion Public Properties

        #region Methods
        /// <summary>
        /// Empty here; the report overloads call it with the report, the grid's DataSource cast to
        /// ArrayList (null when the source is any other type) and the two server objects, in that
        /// order, so an override can read list[0] to list[3] and fill the report before it is
        /// printed or shown.
        /// </summary>
        protected virtual void FillReport(params object[] list)
        {

        }
        /// <summary>
        /// PrintGrid method
        /// </summary>
        public void PrintGrid(GridControl grid, WhoUseIt usedby, object server1, object server2, XtraReport report)
        {
            // Filling must come before PrintDialog, which prints whatever the report holds at that
            // moment.
            this.FillReport(report, grid.DataSource as ArrayList, server1, server2);
            report.PrintDialog();
        }

        public void PrintGrid(GridControl grid, WhoUseIt usedby)
        {
            // Reassigning Component on each call lets one link serve several grids; CreateDocument
            // then renders the current grid into PrintSystemCore before the dialog opens.
            GridLink.Component = grid;
            GridLink.CreateDocument(this.PrintSystemCore);
            this.PrintSystemCore.PrintDlg();
        }
        /// <summary>
        /// PreviewGrid method
        /// </summary>
        public void PreviewGrid(GridControl grid, WhoUseIt usedby, object server1, object server2, XtraReport report)
        {
            // Same order as the print overload: fill first, then preview.
            this.FillReport(report, grid.DataSource as ArrayList, server1, server2);
            report.ShowPreview();
        }

        public void PreviewGrid(GridControl grid, WhoUseIt usedby)
        {
            GridLink.Component = grid;
            GridLink.CreateDocument(this.PrintSystemCore);
            // Show opens the preview form without blocking, so this method returns while the form
            // is still open.
            this.PrintSystemCore.PreviewFormEx.Show();
        }
        /// <summary>
        /// CopyToClipboard method
        /// </summary>
        public void CopyToClipboard(GridControl grid, WhoUseIt usedby)
        {
            // Exports the grid's default view as plain text into memory, then puts that text on
            // the clipboard as one string.
            MemoryStream ms = new MemoryStream();
            try
            {
                IExportProvider provider = new DevExpress.XtraExport.ExportTxtProvider(ms);
                DevExpress.XtraGrid.Export.BaseExportLink link = grid.DefaultView.CreateExportLink(provider);
                link.ExportTo(true);
                // Rewinding makes ReadToEnd start at the first byte, whatever position the export
                // left the stream at.
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                StreamReader sr = new StreamReader(ms);
                Clipboard.SetDataObject(sr.ReadToEnd());
            }
            finally
            {
                // Closing in finally releases the buffer even when the export or the clipboard
                // call throws.
                ms.Close();
            }
        }
        /// <summary>
        /// SaveAs method
        /// </summary>
        public void SaveAs(GridControl grid, WhoUseIt usedby)
        {
            // The grid is set both as the link's component and as its data object before
            // rendering.
            GridLink.Component = grid;
            GridLink.SetDataObject(grid);

            // The document must exist before ExecExport, which takes Document.Name as the
            // suggested file name.
            GridLink.CreateDocument(this.PrintSystemCore);
            // Asks for Htm; the path returned by ExecExport is not used here.
            ExecExport("Htm", true, grid);
        }
        /// <summary>
        /// ExecExport method
        /// </summary>
        private string ExecExport(string fileType, bool permitHtml, GridControl Grid)
        {
            // Graphic selects the seven image filters; every other type gets GetFilterItems, which
            // offers only the text and CSV filters.
            ArrayList filterItems = fileType.Equals(PSFileType.Graphic) ? this.GetImageFilterItems() :
                this.GetFilterItems(permitHtml);
            // Position of the requested type's filter in the offered list; IndexOf gives -1 when
            // that filter is absent, as for Htm against the text and CSV list, and an unknown type
            // gives 0.
            int filterIndex = fileType.Equals(PSFileType.Pdf) ? filterItems.IndexOf(filterPdf) :
                fileType.Equals(PSFileType.Txt) ? filterItems.IndexOf(filterTxt) :
                fileType.Equals(PSFileType.Csv) ? filterItems.IndexOf(filterCsv) :
                fileType.Equals(PSFileType.Mht) ? filterItems.IndexOf(filterMht) :
                fileType.Equals(PSFileType.Xls) ? filterItems.IndexOf(filterXls) :
                fileType.Equals(PSFileType.Rtf) ? filterItems.IndexOf(filterRtf) :
                fileType.Equals(PSFileType.Htm) ? filterItems.IndexOf(filterHtm) : 0;
            SaveFileDialog sd = new SaveFileDialog();
            sd.Title = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.Msg_FileSaveTitle);
            sd.FileName = this.PrintSystemCore.Document.Name;
            // Each item already holds a description and a pattern split by '|', so joining with
            // '|' gives the alternating list the dialog expects, e.g. with descriptions D1 and D2:
            // 'D1 (*.txt)|*.txt|D2 (*.csv)|*.csv'.
            sd.Filter = string.Join("|", (string[])filterItems.ToArray(typeof(string)));
            // SaveFileDialog counts filters from 1, so position 0 becomes 1 and a -1 from IndexOf
            // becomes 0.
            sd.FilterIndex = filterIndex + 1;
            // Cancel or an empty name returns an empty string and writes nothing.
            if (sd.ShowDialog() != DialogResult.OK || sd.FileName.Length == 0)
            {
                return "";
            }
            // Maps the chosen dialog entry back to its full filter string, which ExportTo compares
            // by value to pick the writer.
            string export = (string)filterItems[sd.FilterIndex - 1];
            this.ExportTo(export, sd.FileName, Grid);
            return sd.FileName;
        }

        /// <summary>
        /// Writes the grid to FileName in the format named by the filter string; only the CSV and
        /// text filters are handled, and any other value returns without writing.
        /// </summary>
        private void ExportTo(string export, string FileName, GridControl Grid)
        {
            if (export == filterCsv)
            {
                // The culture's list separator goes between fields, so with a separator of ';' a
                // row reads 'a;b;c'.
                string SeparatorsChar = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                // MainView must be a GridView; otherwise the cast gives null and reading Columns
                // throws a NullReferenceException.
                GridView TargetView = Grid.MainView as GridView;
                string sSeparatorsChar = string.Empty;
                // Header line: every column caption followed by the separator; the last separator
                // is cut off just below.
                for (int I = 0; I <= TargetView.Columns.Count - 1; I++)
                {
                    sSeparatorsChar = sSeparatorsChar + TargetView.Columns[I].Caption +
                                      SeparatorsChar;

                }
                if (sSeparatorsChar.EndsWith(SeparatorsChar, StringComparison.Ordinal))
                {
                    sSeparatorsChar = sSeparatorsChar.Substring(0, sSeparatorsChar.Length - SeparatorsChar.Length);
                }
                sSeparatorsChar = sSeparatorsChar + "\n";
                // One line per row handle from 0 to RowCount - 1; each value passes through
                // CsvField so separators, quotes and line breaks inside a cell do not split it.
                for (int I = 0; I <= TargetView.RowCount - 1; I++)
                {
                    for (int J = 0; J <= TargetView.Columns.Count - 1; J++)
                    {
                        sSeparatorsChar = sSeparatorsChar + CsvField(TargetView.GetRowCellValue(I, TargetView.Columns[J]), SeparatorsChar) +
                                          SeparatorsChar;
                    }
                    // For columns A and B with separator ',' and a row of 1 and 'x,y', the row
                    // builds '1,"x,y",' and loses its final ',' to read '1,"x,y"'.
                    if (sSeparatorsChar.EndsWith(SeparatorsChar, StringComparison.Ordinal))
                    {
                        sSeparatorsChar = sSeparatorsChar.Substring(0, sSeparatorsChar.Length - SeparatorsChar.Length);
                    }
                    sSeparatorsChar = sSeparatorsChar + "\n";
                }
                // Removes every trailing line break, so the file does not end with a newline;
                // lines are separated by '\n' alone.
                sSeparatorsChar = sSeparatorsChar.TrimEnd("\n".ToCharArray());
                // Encoding.ASCII writes any character outside ASCII as '?'.
                StreamWriter FileWriter = new StreamWriter(FileName, false, System.Text.Encoding.ASCII);
                FileWriter.Write(sSeparatorsChar);
                FileWriter.Close();
            }
            else if (export == filterTxt)
            {
                // This branch lets the grid's default view export itself through a file-based text
                // provider instead of building the text here.
                DevExpress.XtraExport.IExportProvider provider = null;
                provider = new DevExpress.XtraExport.ExportTxtProvider(FileName);
                DevExpress.XtraGrid.Export.BaseExportLink link = Grid.DefaultView.CreateExportLink(provider);
                link.ExportTo(true);
            }
        }

        /// <summary>
        /// Returns the cell text, enclosed in double quotes when it holds the separator, a quote or
        /// a line break.
        /// </summary>
        private static string CsvField(object value, string separator)
        {
            // A null cell becomes an empty field.
            string s = value == null ? string.Empty : value.ToString();
            if (s.IndexOf(separator, StringComparison.Ordinal) >= 0 || s.IndexOf('"') >= 0 || s.IndexOf('\n') >= 0 || s.IndexOf('\r') >= 0)
            {
                // Inner quotes are doubled, so He said "hi" becomes "He said ""hi""".
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            return s;
        }

        /// <summary>
        /// Writes the whole PrintSystemCore document, not a grid, to fileName in the format named
        /// by the filter string; the document must already be created.
        /// </summary>
        private void ExportTo(string export, string fileName)
        {
            // CharSet.Auto.ToString() gives the text "Auto", which is passed to the MHT and HTML
            // options below.
            string charSet = CharSet.Auto.ToString();
            // The wait cursor is restored in finally even when an export throws.
            DevExpress.XtraPrinting.Native.CursorStorage.SetCursor(Cursors.WaitCursor);
            try
            {
                if (export == filterPdf)
                {
                    PrintSystemCore.ExportToPdf(fileName);
                }
                else if (export == filterTxt)
                {
                    PrintSystemCore.ExportToText(fileName);
                }
                else if (export == filterCsv)
                {
                    // CSV here uses the same culture list separator as the grid-based writer.
                    TextExportOptions options = new TextExportOptions(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    PrintSystemCore.ExportToText(fileName, options);
                }
                else if (export == filterMht)
                {
                    MhtExportOptions options = new MhtExportOptions(charSet);
                    PrintSystemCore.ExportToMht(fileName, options);
                }
                else if (export == filterXls)
                {
                    XlsExportOptions options = new XlsExportOptions();
                    PrintSystemCore.ExportToXls(fileName, options);
                }
                else if (export == filterRtf)
                {
                    PrintSystemCore.ExportToRtf(fileName);
                }
                else if (export == filterHtm)
                {
                    HtmlExportOptions options = new HtmlExportOptions(charSet);
                    PrintSystemCore.ExportToHtml(fileName, options);
                }
                else
                {
                    // Any other filter string is tried as an image filter; GetImageFormat returns
                    // null for unknown text, and then nothing is written.
                    ImageFormat format = GetImageFormat(export);
                    if (format != null)
                    {
                        PrintSystemCore.ExportToImage(fileName, format);
                    }
                }
            }
            finally
            {
                DevExpress.XtraPrinting.Native.CursorStorage.RestoreCursor();
            }
        }
        /// <summary>
        /// Maps an image filter string back to its ImageFormat by exact comparison with the static
        /// filter fields; null when none matches.
        /// </summary>
        private System.Drawing.Imaging.ImageFormat GetImageFormat(string s)
        {
            if (s == filterBmp)
            {
                return System.Drawing.Imaging.ImageFormat.Bmp;
            }
            if (s == filterGif)
            {
                return System.Drawing.Imaging.ImageFormat.Gif;
            }
            if (s == filterJpg)
            {
                return System.Drawing.Imaging.ImageFormat.Jpeg;
            }
            if (s == filterPng)
            {
                return System.Drawing.Imaging.ImageFormat.Png;
            }
            if (s == filterTiff)
            {
                return System.Drawing.Imaging.ImageFormat.Tiff;
            }
            if (s == filterEmf)
            {
                return System.Drawing.Imaging.ImageFormat.Emf;
            }
            if (s == filterWmf)
            {
                return System.Drawing.Imaging.ImageFormat.Wmf;
            }
            return null;
        }

        /// <summary>
        /// Returns a fresh list on each call, text first and CSV second, so these sit at dialog
        /// indexes 1 and 2.
        /// </summary>
        private ArrayList GetFilterItems(bool permitHtml)
        {
            ArrayList filter = new ArrayList(new string[] { filterTxt, filterCsv });
            return filter;
        }

        /// <summary>
        /// The order here sets the order of the image filters in the dialog.
        /// </summary>
        private ArrayList GetImageFilterItems()
        {
            return new ArrayList(new string[] { filterBmp, filterGif, filterJpg, filterPng, filterTiff, filterEmf, filterWmf });
        }
        #endregion Methods

        #region Const
        /// <summary>
        /// Each filter is a localized description plus '|' and a pattern, built once when the class
        /// is first used, so later localizer changes do not reach them; ExportTo and GetImageFormat
        /// rely on these exact strings.
        /// </summary>
        private static string filterBmp = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.ShortFilter_BMP) + "|*.bmp";
        private static string filterGif = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.ShortFilter_GIF) + "|*.gif";
        private static string filterJpg = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.ShortFilter_JPG) + "|*.jpg";
        private static string filterPng = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.ShortFilter_PNG) + "|*.png";
        private static string filterTiff = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.ShortFilter_TIFF) + "|*.tiff";
        private static string filterEmf = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.ShortFilter_EMF) + "|*.emf";
        private static string filterWmf = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.ShortFilter_WMF) + "|*.wmf";
        private static string filterPdf = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.LongFilter_PDF) + " (*.pdf)|*.pdf";
        private static string filterTxt = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.LongFilter_TXT) + " (*.txt)|*.txt";
        private static string filterCsv = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.LongFilter_CSV) + " (*.csv)|*.csv";
        private static string filterMht = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.LongFilter_MHT) + " (*.mht)|*.mht";
        private static string filterXls = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.LongFilter_XLS) + " (*.xls)|*.xls";
        private static string filterRtf = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.LongFilter_RTF) + " (*.rtf)|*.rtf";
        private static string filterHtm = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.LongFilter_HTM) + " (*.htm, *.html)|*.htm,*.html";
        #endregion //Const

    }
}
