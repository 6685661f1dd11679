// Stand-in for DevExpress: a group of radio buttons, one per item; the edit value is the checked item's value.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class RadioGroup : BaseEdit
    {
        readonly TableLayoutPanel table = new TableLayoutPanel();
        readonly List<RadioButton> buttons = new List<RadioButton>();
        int lastIndex = -1;

        public RadioGroup()
        {
            AddInnerControl(table);
            ApplyProperties();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemRadioGroup();
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

        public int SelectedIndex
        {
            get => Properties.Items.GetItemIndexByValue(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
        }

        public event EventHandler SelectedIndexChanged { add => Properties.SelectedIndexChanged += value; remove => Properties.SelectedIndexChanged -= value; }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            int i = SelectedIndex;
            if (i == lastIndex) return;
            lastIndex = i;
            Properties.Raise(nameof(SelectedIndexChanged), this, EventArgs.Empty);
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (table == null) return;
            table.SuspendLayout();
            table.Controls.Clear();
            foreach (var b in buttons) b.Dispose();
            buttons.Clear();
            var items = Properties.Items;
            int cols = ColumnsAt(Size);
            table.ColumnCount = cols;
            table.RowCount = Math.Max(1, (items.Count + cols - 1) / cols);
            table.ColumnStyles.Clear();
            for (int c = 0; c < cols; c++) table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / cols));
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Read-only greys the buttons out here, while DevExpress keeps a read-only group
                // looking as usual and only refuses the change.
                var b = new RadioButton { Text = item.Description, Enabled = item.Enabled && !Properties.ReadOnly, AutoCheck = false, Dock = DockStyle.Fill };
                b.Click += (s, e) => { if (!Properties.ReadOnly) SetEditValueFromUser(item.Value); RefreshDisplay(); };
                buttons.Add(b);
                table.Controls.Add(b, i % cols, i / cols);
            }
            table.ResumeLayout();
        }

        /// <summary>
        /// Without a column count the items stand side by side, but one a row where the size is
        /// taller than wide, or where their whole texts don't fit side by side and the height holds
        /// one a row.
        /// </summary>
        int ColumnsAt(Size size)
        {
            if (Properties.Columns > 0) return Properties.Columns;
            int count = Math.Max(1, Properties.Items.Count);
            Size item = ItemSize();
            return size.Height > size.Width || item.Width * count > size.Width && size.Height >= item.Height * count ? 1 : count;
        }

        /// <summary>The room of the widest item: its text, the radio glyph and the button's margins.</summary>
        Size ItemSize()
        {
            Size size = Size.Empty;
            foreach (var item in Properties.Items)
            {
                Size text = TextRenderer.MeasureText(item.Description ?? "", Font) + new Size(30, 16);
                size = new Size(Math.Max(size.Width, text.Width), Math.Max(size.Height, text.Height));
            }
            return size;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size item = ItemSize();
            int count = Math.Max(1, Properties.Items.Count);
            int cols = ColumnsAt(new Size(proposedSize.Width > 0 ? proposedSize.Width : int.MaxValue, item.Height * count));
            return new Size(item.Width * cols, item.Height * ((count + cols - 1) / cols));
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (table == null || ColumnsAt(Size) == table.ColumnCount) return;
            ApplyProperties();
            RefreshDisplay();
        }

        protected override void UpdateDisplay()
        {
            int sel = SelectedIndex;
            for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == sel;
        }
    }
}
