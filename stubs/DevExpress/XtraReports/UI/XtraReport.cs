// Stand-in for DevExpress: a report: bands, styles, page settings and a printing system. CreateDocument
// renders the bands over the data source into pages of text rows, which the printing system prints,
// previews and exports. Layouts are saved and loaded as XML of the bands and their labels.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public partial class XtraReport : XtraReportBase
    {
        /// <summary>
        /// Pages are cut every 40 rows of text in this stub, whereas DevExpress paginates by the
        /// height of the bands against the page size and margins.
        /// </summary>
        const int RowsPerPage = 40;
        ReportPrintingSystem printingSystem;

        public string DisplayName { get; set; } = "";
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        /// <summary>
        /// The setters of PageWidth and PageHeight ignore the value in this stub, so the size is
        /// always 850 by 1100, or 1100 by 850 in landscape, while in DevExpress they set the page
        /// size.
        /// </summary>
        public int PageWidth { get => Landscape ? 1100 : 850; set { } }
        public int PageHeight { get => Landscape ? 850 : 1100; set { } }
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();
        public string ScriptsSource { get; set; } = "";
        public string ScriptReferences { get; set; } = "";
        public bool RequestParameters { get; set; } = true;
        public ReportExportOptions ExportOptions { get; } = new ReportExportOptions();
        public PageList Pages { get; } = new PageList();
        public PrintingSystem PrintingSystem => printingSystem ?? (printingSystem = new ReportPrintingSystem(this));

        public static event FilterControlPropertiesEventHandler FilterControlProperties;
        internal static void RaiseFilterControlProperties(FilterControlPropertiesEventArgs e) => FilterControlProperties?.Invoke(null, e);

        public void CreateDocument()
        {
            var rows = new List<string[]>();
            Render(rows);
            Pages.Clear();
            for (int i = 0; i == 0 || i < rows.Count; i += RowsPerPage) Pages.Add(new Page(rows.Skip(i).Take(RowsPerPage)));
        }

        /// <summary>
        /// buildPagesInBackground is ignored here and the document is built at once, unlike
        /// DevExpress, where true builds the pages in the background.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground) { CreateDocument(); }

        void EnsureDocument() { if (Pages.Count == 0) CreateDocument(); }

        public void ShowPreview() { EnsureDocument(); PrintingSystem.PreviewFormEx.Show(); }
        public void ShowPreviewDialog() { EnsureDocument(); PrintingSystem.PreviewFormEx.ShowDialog(); }
        public void Print() { EnsureDocument(); PrintingSystem.Print(); }
        public void Print(string printerName) { EnsureDocument(); PrintingSystem.Print(printerName); }
        public bool PrintDialog() { EnsureDocument(); return PrintingSystem.PrintDlg(); }

        public void ExportToPdf(string fileName) { EnsureDocument(); PrintingSystem.ExportToPdf(fileName); }
        public void ExportToPdf(string fileName, PdfExportOptions options) { EnsureDocument(); PrintingSystem.ExportToPdf(fileName, options); }
        public void ExportToHtml(string fileName) { EnsureDocument(); PrintingSystem.ExportToHtml(fileName); }
        public void ExportToMht(string fileName) { EnsureDocument(); PrintingSystem.ExportToMht(fileName); }
        public void ExportToRtf(string fileName) { EnsureDocument(); PrintingSystem.ExportToRtf(fileName); }
        public void ExportToText(string fileName) { EnsureDocument(); PrintingSystem.ExportToText(fileName); }
        public void ExportToCsv(string fileName) { EnsureDocument(); PrintingSystem.ExportToCsv(fileName); }
        public void ExportToXls(string fileName) { EnsureDocument(); PrintingSystem.ExportToXls(fileName); }
        public void ExportToXls(string fileName, XlsExportOptions options) { EnsureDocument(); PrintingSystem.ExportToXls(fileName, options); }
        public void ExportToXlsx(string fileName) { EnsureDocument(); PrintingSystem.ExportToXlsx(fileName); }
        public void ExportToXlsx(string fileName, XlsxExportOptions options) { EnsureDocument(); PrintingSystem.ExportToXlsx(fileName, options); }
        public void ExportToImage(string fileName) { EnsureDocument(); PrintingSystem.ExportToImage(fileName); }

        #region layout
        public void SaveLayout(string fileName) { using (var s = File.Create(fileName)) SaveLayout(s); }
        public void SaveLayout(Stream stream) { Write(this).Save(stream); }
        public void LoadLayout(string fileName) { using (var s = File.OpenRead(fileName)) LoadLayout(s); }
        public void LoadLayout(Stream stream)
        {
            XElement root = XElement.Load(stream);
            Bands.Clear();
            Read(this, root);
        }
        public static XtraReport FromFile(string path, bool loadState) { var r = new XtraReport(); r.LoadLayout(path); return r; }
        public static XtraReport FromStream(Stream stream, bool loadState) { var r = new XtraReport(); r.LoadLayout(stream); return r; }

        static XElement Write(XRControl c)
        {
            var e = new XElement(c is Band ? "Band" : "Control", new XAttribute("Type", c.GetType().FullName), new XAttribute("Name", c.Name ?? ""),
                new XAttribute("Text", c.Text ?? ""), new XAttribute("Bounds", $"{c.Left},{c.Top},{c.Width},{c.Height}"), new XAttribute("Visible", c.Visible));
            if (c is XtraReportBase rb)
            {
                e.Add(new XAttribute("DataMember", rb.DataMember ?? ""));
                if (c is XtraReport r) e.Add(new XAttribute("DisplayName", r.DisplayName ?? ""), new XElement("Scripts", r.ScriptsSource ?? ""));
                foreach (Band b in rb.Bands) e.Add(Write(b));
            }
            foreach (XRBinding b in c.DataBindings) e.Add(new XElement("Binding", new XAttribute("Property", b.PropertyName), new XAttribute("Member", b.DataMember ?? ""), new XAttribute("Format", b.FormatString ?? "")));
            if (!(c is XtraReportBase)) foreach (XRControl child in c.Controls) e.Add(Write(child));
            return e;
        }

        static void Read(XRControl c, XElement e)
        {
            c.Name = (string)e.Attribute("Name"); c.Text = (string)e.Attribute("Text"); c.Visible = (bool?)e.Attribute("Visible") ?? true;
            int[] b = ((string)e.Attribute("Bounds") ?? "0,0,0,0").Split(',').Select(int.Parse).ToArray();
            c.Bounds = new System.Drawing.Rectangle(b[0], b[1], b[2], b[3]);
            if (c is XtraReportBase rb) rb.DataMember = (string)e.Attribute("DataMember") ?? "";
            if (c is XtraReport r) { r.DisplayName = (string)e.Attribute("DisplayName") ?? ""; r.ScriptsSource = (string)e.Element("Scripts") ?? ""; }
            foreach (XElement x in e.Elements("Binding")) c.DataBindings.Add(new XRBinding((string)x.Attribute("Property"), null, (string)x.Attribute("Member"), (string)x.Attribute("Format")));
            foreach (XElement x in e.Elements().Where(x => x.Name == "Band" || x.Name == "Control"))
            {
                Type t = typeof(XtraReport).Assembly.GetType((string)x.Attribute("Type")) ?? (x.Name == "Band" ? typeof(Band) : typeof(XRLabel));
                var child = (XRControl)Activator.CreateInstance(t);
                Read(child, x);
                if (x.Name == "Band" && c is XtraReportBase owner) owner.Bands.Add((Band)child); else c.Controls.Add(child);
            }
        }
        #endregion

        /// <summary>The report's printing system: its document is the rows of the report's pages.</summary>
        sealed class ReportPrintingSystem : PrintingSystem
        {
            readonly XtraReport report;
            public ReportPrintingSystem(XtraReport report) { this.report = report; Document.Name = report.Name; }
            protected internal override void OnBeforeOutput()
            {
                ClearContent();
                Document.Name = string.IsNullOrEmpty(report.DisplayName) ? report.Name : report.DisplayName;
                Landscape = report.Landscape;
                foreach (Page p in report.Pages) Document.Rows.AddRange(p.Rows);
            }
        }
    }

    public class ReportExportOptions
    {
        public PdfExportOptions Pdf { get; } = new PdfExportOptions();
        public HtmlExportOptions Html { get; } = new HtmlExportOptions();
        public MhtExportOptions Mht { get; } = new MhtExportOptions();
        public TextExportOptions Text { get; } = new TextExportOptions();
        public TextExportOptions Csv { get; } = new TextExportOptions(",");
        public XlsExportOptions Xls { get; } = new XlsExportOptions();
        public XlsxExportOptions Xlsx { get; } = new XlsxExportOptions();
    }
}
