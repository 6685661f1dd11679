// Stand-in for DevExpress: writes an exported table as text, one line a row, cells separated by tabs.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DevExpress.XtraExport
{
    public class ExportTxtProvider : IExportProvider
    {
        readonly Stream stream;
        readonly string fileName;
        readonly SortedDictionary<int, SortedDictionary<int, string>> rows = new SortedDictionary<int, SortedDictionary<int, string>>();

        public ExportTxtProvider(Stream stream) { this.stream = stream; }
        public ExportTxtProvider(string fileName) { this.fileName = fileName; }

        public string Separator { get; set; } = "\t";

        public void SetCellString(int col, int row, string text)
        {
            SortedDictionary<int, string> r;
            if (!rows.TryGetValue(row, out r)) rows[row] = r = new SortedDictionary<int, string>();
            r[col] = text ?? "";
        }

        public void Commit()
        {
            var sb = new StringBuilder();
            foreach (var r in rows.Values) sb.Append(string.Join(Separator, r.Values)).Append("\r\n");
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            if (stream != null) { stream.Write(bytes, 0, bytes.Length); stream.Flush(); }
            else File.WriteAllBytes(fileName, bytes);
        }

        public void Dispose() { }
    }
}
