// Stand-in for DevExpress: a row of record buttons; a click raises ButtonClick and, unless handled, moves the data source's current record.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class DataNavigator : BaseControl
    {
        static readonly string[] signs = { "", "|◂", "◂◂", "◂", "▸", "▸▸", "▸|", "+", "-", "✎", "✓", "✗" };
        readonly FlowLayoutPanel strip = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Margin = Padding.Empty };
        object dataSource;

        public DataNavigator()
        {
            Controls.Add(strip);
            Buttons.Changed += (s, e) => Rebuild();
            Size = new Size(240, 24);
            Rebuild();
        }

        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
        public object DataSource { get => dataSource; set { dataSource = value; Rebuild(); } }
        public string DataMember { get; set; }
        public event NavigatorButtonClickEventHandler ButtonClick;

        CurrencyManager Manager
        {
            get
            {
                if (dataSource == null || !(dataSource is System.Collections.IList || dataSource is System.ComponentModel.IListSource)) return null;
                return BindingContext?[dataSource, DataMember ?? ""] as CurrencyManager;
            }
        }

        void Rebuild()
        {
            strip.SuspendLayout();
            foreach (Control c in strip.Controls) c.Dispose();
            strip.Controls.Clear();
            foreach (var b in Buttons.All)
            {
                if (!b.Visible) continue;
                var nb = b;
                // Each visible button becomes a flat WinForms Button captioned with a text sign
                // chosen by its ButtonType, unlike DevExpress, whose navigator paints its buttons
                // itself with images.
                var c = new Button { Text = signs[(int)b.ButtonType], Width = 26, Height = Math.Max(18, Height - 2), Enabled = b.Enabled, TabStop = false, Margin = new Padding(0), FlatStyle = FlatStyle.Flat };
                if (!string.IsNullOrEmpty(b.Hint)) ActiveToolTipController.SetToolTip(c, b.Hint);
                c.Click += (s, e) => OnButtonClick(nb);
                strip.Controls.Add(c);
            }
            strip.ResumeLayout();
        }

        /// <summary>Raises ButtonClick; unless a handler handled it, moves the data source's current record.</summary>
        protected virtual void OnButtonClick(NavigatorButton button)
        {
            var e = new NavigatorButtonClickEventArgs(button);
            ButtonClick?.Invoke(this, e);
            if (e.Handled) return;
            var m = Manager;
            if (m == null) return;
            switch (button.ButtonType)
            {
                case NavigatorButtonType.First: m.Position = 0; break;
                case NavigatorButtonType.PrevPage: m.Position = Math.Max(0, m.Position - Buttons.PageRecordCount); break;
                case NavigatorButtonType.Prev: m.Position--; break;
                case NavigatorButtonType.Next: m.Position++; break;
                case NavigatorButtonType.NextPage: m.Position = Math.Min(m.Count - 1, m.Position + Buttons.PageRecordCount); break;
                case NavigatorButtonType.Last: m.Position = m.Count - 1; break;
                case NavigatorButtonType.Append: m.AddNew(); break;
                case NavigatorButtonType.Remove: if (m.Count > 0) m.RemoveAt(m.Position); break;
                case NavigatorButtonType.EndEdit: m.EndCurrentEdit(); break;
                case NavigatorButtonType.CancelEdit: m.CancelCurrentEdit(); break;
            }
        }
    }
}
