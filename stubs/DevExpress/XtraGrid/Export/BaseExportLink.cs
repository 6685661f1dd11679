// Stand-in for DevExpress: exports a view's rows through an export provider.
using DevExpress.XtraExport;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Export
{
    public class BaseExportLink
    {
        internal BaseExportLink(ColumnView view, IExportProvider provider) { View = view; Provider = provider; }

        public ColumnView View { get; }
        public IExportProvider Provider { get; }

        /// <summary>Writes the column captions and the visible rows' display texts to the provider.</summary>
        public bool ExportTo(bool closeProvider)
        {
            var cols = View.VisibleColumns;
            for (int c = 0; c < cols.Count; c++) Provider.SetCellString(c, 0, cols[c].Caption);
            for (int r = 0; r < View.RowCount; r++)
                for (int c = 0; c < cols.Count; c++) Provider.SetCellString(c, r + 1, View.GetRowCellDisplayText(r, cols[c]));
            Provider.Commit();
            if (closeProvider) Provider.Dispose();
            return true;
        }
    }
}
