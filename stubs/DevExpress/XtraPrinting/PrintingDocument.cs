// Stand-in for DevExpress: the document a printing system built: a table of texts and images, in order.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public class PrintingDocument
    {
        public string Name { get; set; } = "Document";
        public bool IsEmpty => Rows.Count == 0 && Images.Count == 0;
        /// <summary>Rows of cell texts (the first row of a table is its header).</summary>
        internal List<string[]> Rows { get; } = new List<string[]>();
        internal List<Image> Images { get; } = new List<Image>();
        internal void Clear() { Rows.Clear(); Images.Clear(); }
    }
}
