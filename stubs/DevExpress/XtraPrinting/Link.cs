// Stand-in for DevExpress: builds a printing system's document from what the link draws in CreateDetail.
using System.ComponentModel;
using System.Drawing.Printing;
using DevExpress.Utils;

namespace DevExpress.XtraPrinting
{
    public class Link : Component
    {
        public Link() { }
        public Link(PrintingSystem ps) { PrintingSystem = ps; }
        public Link(IContainer container) { container?.Add(this); }

        public PrintingSystem PrintingSystem { get; set; }
        public PrintingSystemBase PrintingSystemBase { get => PrintingSystem; set => PrintingSystem = value as PrintingSystem; }
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        /// <summary>
        /// Margins never reach the printing system here, while DevExpress lays out the document
        /// with the link's margins.
        /// </summary>
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public ImageCollection ImageCollection { get; } = new ImageCollection();

        public void CreateDocument() { CreateDocument(PrintingSystem ?? (PrintingSystem = new PrintingSystem())); }

        public virtual void CreateDocument(PrintingSystem ps)
        {
            PrintingSystem = ps;
            ps.ClearContent();
            ps.Landscape = Landscape;
            ps.PaperKind = PaperKind;
            CreateDetail(new BrickGraphics(ps.Document));
        }

        protected virtual void CreateDetail(BrickGraphics graph) { }

        public void ShowPreview() { if (PrintingSystem == null || PrintingSystem.Document.IsEmpty) CreateDocument(); PrintingSystem.PreviewFormEx.Show(); }
        public void ShowPreviewDialog() { if (PrintingSystem == null || PrintingSystem.Document.IsEmpty) CreateDocument(); PrintingSystem.PreviewFormEx.ShowDialog(); }
        public void Print(string printerName) { if (PrintingSystem == null || PrintingSystem.Document.IsEmpty) CreateDocument(); PrintingSystem.Print(printerName); }
    }
}
