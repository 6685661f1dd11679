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
            int cols = Properties.Columns > 0 ? Properties.Columns : Math.Max(1, items.Count);
            if (Properties.Columns <= 0 && Height > Width) cols = 1;
            table.ColumnCount = cols;
            table.RowCount = Math.Max(1, (items.Count + cols - 1) / cols);
            table.ColumnStyles.Clear();
            for (int c = 0; c < cols; c++) table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / cols));
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var b = new RadioButton { Text = item.Description, Enabled = item.Enabled && !Properties.ReadOnly, AutoCheck = false, Dock = DockStyle.Fill };
                b.Click += (s, e) => { if (!Properties.ReadOnly) SetEditValueFromUser(item.Value); RefreshDisplay(); };
                buttons.Add(b);
                table.Controls.Add(b, i % cols, i / cols);
            }
            table.ResumeLayout();
        }

        protected override void UpdateDisplay()
        {
            int sel = SelectedIndex;
            for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == sel;
        }
    }
}
