// Stand-in for DevExpress: a button that stays pressed; buttons of one group index act as radio buttons.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class CheckButton : SimpleButton
    {
        bool isChecked;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Button.FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
                Button.BackColor = value ? SystemColors.ControlDark : SystemColors.Control;
                Button.UseVisualStyleBackColor = !value;
                if (value && GroupIndex >= 0 && Parent != null)
                    foreach (Control c in Parent.Controls)
                        if (c != this && c is CheckButton b && b.GroupIndex == GroupIndex) b.Checked = false;
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int GroupIndex { get; set; } = -1;
        public bool AllowAllUnchecked { get; set; }

        public event EventHandler CheckedChanged;

        protected override void OnButtonClick()
        {
            if (!Checked || GroupIndex < 0 || AllowAllUnchecked) Checked = !Checked;
            base.OnButtonClick();
        }
    }
}
