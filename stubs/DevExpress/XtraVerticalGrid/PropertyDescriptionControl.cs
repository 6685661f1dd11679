// Stand-in for DevExpress: shows the description of the property focused in a property grid.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraVerticalGrid
{
    public class PropertyDescriptionControl : Control
    {
        readonly Label label = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
        PropertyGridControl grid;

        public PropertyDescriptionControl() { Controls.Add(label); }

        public PropertyGridControl PropertyGrid
        {
            get => grid;
            set
            {
                if (grid != null) grid.FocusedRowChanged -= OnFocusedRowChanged;
                grid = value;
                if (grid != null) grid.FocusedRowChanged += OnFocusedRowChanged;
            }
        }

        void OnFocusedRowChanged(object sender, EventArgs e)
        {
            object obj = null;
            var pd = grid.FocusedRow == null ? null : grid.GetPropertyDescriptor(grid.FocusedRow, ref obj);
            label.Text = pd == null ? "" : pd.DisplayName + Environment.NewLine + pd.Description;
        }
    }
}
