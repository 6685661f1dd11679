// Stand-in for DevExpress: holds a built document (table rows and images), prints it through a WinForms
// PrintDocument (dialog, preview, printer), draws its pages as pictures for a preview control and exports it: text and CSV as delimited lines, XLS as
// tab-separated text, HTML and MHT as an HTML table with the images inlined, RTF as a table of lines,
// PDF as the text of the table, images as the pictures drawn on one bitmap.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public class PrintingSystemBase : Component
    {
        readonly Dictionary<PrintingSystemCommand, CommandVisibility> commands = new Dictionary<PrintingSystemCommand, CommandVisibility>();

        public PrintingSystemBase() { }
        public PrintingSystemBase(IContainer container) { container?.Add(this); }

        public PrintingDocument Document { get; } = new PrintingDocument();
        public List<object> Links { get; } = new List<object>();
        public bool ContinuousPageNumbering { get; set; }
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public string LoadedFileName { get; private set; }

        public void ClearContent() { Document.Clear(); }
        /// <summary>Called before each print, preview or export; a report fills the document here.</summary>
        protected internal virtual void OnBeforeOutput() { }
        public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility) { commands[command] = visibility; }
        public void SetCommandVisibility(PrintingSystemCommand[] commands, CommandVisibility visibility) { foreach (var c in commands) SetCommandVisibility(c, visibility); }
        public CommandVisibility GetCommandVisibility(PrintingSystemCommand command) { CommandVisibility v; return commands.TryGetValue(command, out v) ? v : CommandVisibility.All; }

        /// <summary>Reads a document that ExportToText wrote (tab-separated lines).</summary>
        public void LoadDocument(string fileName)
        {
            ClearContent();
            LoadedFileName = fileName;
            Document.Name = Path.GetFileNameWithoutExtension(fileName);
            // DevExpress loads its own saved document format here, while this stub reads only
            // tab-separated lines, one table row per line.
            if (File.Exists(fileName)) foreach (string line in File.ReadAllLines(fileName)) Document.Rows.Add(line.Split('\t'));
        }

        #region exports
        IEnumerable<string> Lines(string separator) { OnBeforeOutput(); return Document.Rows.Select(r => string.Join(separator, r)).ToList(); }

        public void ExportToText(string fileName) => ExportToText(fileName, new TextExportOptions());
        public void ExportToText(string fileName, TextExportOptions options) => File.WriteAllLines(fileName, Lines(options.Separator), options.Encoding);
        public void ExportToText(Stream stream) => Write(stream, string.Join("\r\n", Lines("\t")));
        public void ExportToCsv(string fileName) => ExportToText(fileName, new TextExportOptions(","));
        public void ExportToCsv(string fileName, TextExportOptions options) => ExportToText(fileName, options);
        /// <summary>
        /// ExportToXls and ExportToXlsx write tab-separated text, not an Excel workbook as
        /// DevExpress does, and they ignore their options argument.
        /// </summary>
        public void ExportToXls(string fileName) => ExportToText(fileName);
        public void ExportToXls(string fileName, XlsExportOptions options) => ExportToText(fileName);
        public void ExportToXlsx(string fileName) => ExportToText(fileName);
        public void ExportToXlsx(string fileName, XlsxExportOptions options) => ExportToText(fileName);
        public void ExportToHtml(string fileName) => ExportToHtml(fileName, new HtmlExportOptions());
        /// <summary>
        /// The file is always encoded as UTF-8 whatever CharacterSet holds, while DevExpress writes
        /// in the chosen character set.
        /// </summary>
        public void ExportToHtml(string fileName, HtmlExportOptions options) => File.WriteAllText(fileName, Html(options), Encoding.UTF8);
        public void ExportToHtml(Stream stream) => Write(stream, Html(new HtmlExportOptions()));
        /// <summary>
        /// MHT here is the same plain HTML page, not the MIME archive that DevExpress writes.
        /// </summary>
        public void ExportToMht(string fileName) => ExportToHtml(fileName);
        public void ExportToMht(string fileName, MhtExportOptions options) => ExportToHtml(fileName, options);
        /// <summary>
        /// PDF here is the table's tab-separated text, not a PDF file as DevExpress produces, and
        /// the options argument is ignored.
        /// </summary>
        public void ExportToPdf(string fileName) => ExportToText(fileName);
        public void ExportToPdf(string fileName, PdfExportOptions options) => ExportToText(fileName);
        public void ExportToPdf(Stream stream) => ExportToText(stream);
        public void ExportToRtf(string fileName)
        {
            var sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 ");
            foreach (string line in Lines("\t")) sb.Append(line.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace("\t", "\\tab ")).Append("\\par ");
            File.WriteAllText(fileName, sb.Append("}").ToString());
        }
        public void ExportToImage(string fileName) => ExportToImage(fileName, ImageFormat.Png);
        public void ExportToImage(string fileName, ImageFormat format) { using (var b = RenderImage()) b.Save(fileName, format); }
        public void ExportToImage(Stream stream, ImageFormat format) { using (var b = RenderImage()) b.Save(stream, format); }

        static void Write(Stream stream, string text) { byte[] b = Encoding.UTF8.GetBytes(text); stream.Write(b, 0, b.Length); }

        string Html(HtmlExportOptions options)
        {
            OnBeforeOutput();
            var sb = new StringBuilder("<html><head><meta charset=\"" + options.CharacterSet + "\"><title>" + WebUtility.HtmlEncode(options.Title) + "</title></head><body>");
            if (Document.Rows.Count > 0)
            {
                sb.Append("<table border=\"1\" cellspacing=\"0\">");
                for (int i = 0; i < Document.Rows.Count; i++)
                {
                    string tag = i == 0 ? "th" : "td";
                    sb.Append("<tr>").Append(string.Concat(Document.Rows[i].Select(c => "<" + tag + ">" + WebUtility.HtmlEncode(c) + "</" + tag + ">"))).Append("</tr>");
                }
                sb.Append("</table>");
            }
            foreach (Image img in Document.Images)
                using (var ms = new MemoryStream()) { img.Save(ms, ImageFormat.Png); sb.Append("<img src=\"data:image/png;base64,").Append(Convert.ToBase64String(ms.ToArray())).Append("\"/>"); }
            return sb.Append("</body></html>").ToString();
        }

        Bitmap RenderImage()
        {
            Font font = System.Windows.Forms.Control.DefaultFont;
            int lineH = font.Height + 2;
            int width = Math.Max(100, Document.Images.Select(i => i.Width).DefaultIfEmpty(0).Max());
            string[] lines = Lines("    ").ToArray();
            using (var g0 = Graphics.FromImage(new Bitmap(1, 1))) foreach (string l in lines) width = Math.Max(width, (int)g0.MeasureString(l, font).Width + 4);
            int height = Math.Max(1, lines.Length * lineH + Document.Images.Sum(i => i.Height));
            var bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                int y = 0;
                foreach (string l in lines) { g.DrawString(l, font, Brushes.Black, 2, y); y += lineH; }
                foreach (Image img in Document.Images) { g.DrawImage(img, 0, y); y += img.Height; }
            }
            return bmp;
        }
        #endregion

        #region printing
        /// <summary>A print document that lays the rows out in even columns, page by page, then the images.</summary>
        internal PrintDocument CreatePrintDocument()
        {
            OnBeforeOutput();
            var pd = new PrintDocument { DocumentName = Document.Name };
            // Only Landscape reaches the page settings, so PaperKind is ignored here, while
            // DevExpress prints on the chosen paper.
            pd.DefaultPageSettings.Landscape = Landscape;
            int row = 0, image = 0;
            pd.BeginPrint += (s, e) => { row = 0; image = 0; };
            pd.PrintPage += (s, e) => e.HasMorePages = DrawPage(e.Graphics, e.MarginBounds, ref row, ref image);
            return pd;
        }

        /// <summary>Draws the rows from row, then the images from image, as far as the margins take them; true while more pages follow.</summary>
        bool DrawPage(Graphics g, Rectangle m, ref int row, ref int image)
        {
            Font font = System.Windows.Forms.Control.DefaultFont;
            int y = m.Top, lineH = font.Height + 4;
            int cols = Document.Rows.Count == 0 ? 1 : Document.Rows.Max(r => r.Length);
            float colW = m.Width / (float)Math.Max(1, cols);
            while (row < Document.Rows.Count && y + lineH <= m.Bottom)
            {
                string[] cells = Document.Rows[row];
                for (int c = 0; c < cells.Length; c++)
                    g.DrawString(cells[c], row == 0 ? new Font(font, FontStyle.Bold) : font, Brushes.Black, new RectangleF(m.Left + c * colW, y, colW - 2, lineH));
                y += lineH; row++;
            }
            while (row >= Document.Rows.Count && image < Document.Images.Count)
            {
                Image img = Document.Images[image];
                float scale = Math.Min(1f, Math.Min(m.Width / (float)img.Width, (m.Bottom - y) / (float)img.Height));
                if (scale <= 0.1f && y > m.Top) break;
                g.DrawImage(img, m.Left, y, img.Width * scale, img.Height * scale);
                y += (int)(img.Height * scale); image++;
            }
            return row < Document.Rows.Count || image < Document.Images.Count;
        }

        /// <summary>The pages as pictures (letter paper, one-inch margins): a preview that needs no printer.</summary>
        internal List<Bitmap> RenderPages()
        {
            OnBeforeOutput();
            var pages = new List<Bitmap>();
            // Preview pages are always letter size with one-inch margins whatever PaperKind holds,
            // unlike DevExpress, which follows the page settings.
            Size size = Landscape ? new Size(1100, 850) : new Size(850, 1100);
            int row = 0, image = 0;
            bool more;
            do
            {
                var page = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    more = DrawPage(g, new Rectangle(100, 100, size.Width - 200, size.Height - 200), ref row, ref image);
                }
                pages.Add(page);
            } while (more);
            return pages;
        }

        public void Print() => CreatePrintDocument().Print();
        public void Print(string printerName)
        {
            PrintDocument pd = CreatePrintDocument();
            if (!string.IsNullOrEmpty(printerName)) pd.PrinterSettings.PrinterName = printerName;
            pd.Print();
        }
        public bool PrintDlg()
        {
            PrintDocument pd = CreatePrintDocument();
            using (var dlg = new PrintDialog { Document = pd, UseEXDialog = true })
            {
                if (dlg.ShowDialog() != DialogResult.OK) return false;
                pd.Print();
                return true;
            }
        }
        public PrintPreviewFormEx PreviewFormEx => new PrintPreviewFormEx(this);
        #endregion
    }

    public class PrintingSystem : PrintingSystemBase, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public PrintingSystem() { }
        public PrintingSystem(IContainer container) : base(container) { }
    }
}
