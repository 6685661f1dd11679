// Stand-in for DevExpress: the settings of the printing system's exports.
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class ExportOptionsBase
    {
    }

    public class TextExportOptions : ExportOptionsBase
    {
        public TextExportOptions() : this("\t") { }
        public TextExportOptions(string separator) { Separator = separator; }
        public TextExportOptions(string separator, Encoding encoding) : this(separator) { Encoding = encoding; }
        public string Separator { get; set; }
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public TextExportMode TextExportMode { get; set; } = TextExportMode.Text;
        public bool QuoteStringsWithSeparators { get; set; }
    }

    public class HtmlExportOptions : ExportOptionsBase
    {
        public HtmlExportOptions() : this("utf-8") { }
        public HtmlExportOptions(string characterSet) { CharacterSet = characterSet; }
        public HtmlExportOptions(string characterSet, string title) : this(characterSet) { Title = title; }
        public string CharacterSet { get; set; }
        public string Title { get; set; } = "";
    }

    public class MhtExportOptions : HtmlExportOptions
    {
        public MhtExportOptions() { }
        public MhtExportOptions(string characterSet) : base(characterSet) { }
        public MhtExportOptions(string characterSet, string title) : base(characterSet, title) { }
    }

    public class PdfExportOptions : ExportOptionsBase
    {
        public string NeverEmbeddedFonts { get; set; } = "";
    }

    public class XlsExportOptions : ExportOptionsBase
    {
        public XlsExportOptions() { }
        public XlsExportOptions(TextExportMode mode) { TextExportMode = mode; }
        public TextExportMode TextExportMode { get; set; } = TextExportMode.Value;
        public string SheetName { get; set; } = "Sheet";
    }

    public class XlsxExportOptions : XlsExportOptions
    {
        public XlsxExportOptions() { }
        public XlsxExportOptions(TextExportMode mode) : base(mode) { }
    }
}
