// Stand-in for DevExpress: the find panel a column view can show above its rows (created on request).
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Controls
{
    public class FindControl : UserControl
    {
        public FindControl(ColumnView view, object properties) { View = view; Properties = properties; }

        public ColumnView View { get; }
        public object Properties { get; }
    }
}
