// Stand-in for DevExpress: a check box (or radio button, by check style or radio group index) over a
// WinForms CheckBox; its edit value is the checked, unchecked or grayed value.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box;
        CheckState lastState;

        public CheckEdit()
        {
            box = new CheckBox { AutoCheck = false, UseVisualStyleBackColor = true };
            AddInnerControl(box);
            box.Click += (s, e) => Toggle();
            box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Space) { e.Handled = true; } };
            box.KeyUp += (s, e) => { if (e.KeyCode == Keys.Space) Toggle(); };
            base.EditValue = false;
            ApplyProperties();
            RefreshDisplay();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        public CheckState CheckState
        {
            get => Properties.GetCheckState(EditValue);
            set => EditValue = Properties.GetValue(value);
        }

        public bool Checked
        {
            get => CheckState == CheckState.Checked;
            set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }

        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }

        public event EventHandler CheckedChanged { add => Properties.CheckedChanged += value; remove => Properties.CheckedChanged -= value; }
        public event EventHandler CheckStateChanged { add => Properties.CheckStateChanged += value; remove => Properties.CheckStateChanged -= value; }

        bool IsRadio => Properties.CheckStyle == CheckStyles.Radio || Properties.RadioGroupIndex >= 0;

        /// <summary>The user's click: a radio button only turns on; a check box goes round its states.</summary>
        void Toggle()
        {
            if (Properties.ReadOnly || !Enabled) return;
            if (!box.Focused && box.CanFocus) box.Focus();
            CheckState next;
            if (IsRadio) { if (Checked) return; next = CheckState.Checked; }
            else if (CheckState == CheckState.Checked) next = Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
            else next = CheckState == CheckState.Indeterminate ? CheckState.Unchecked : CheckState.Checked;
            SetEditValueFromUser(Properties.GetValue(next));
            // The box doesn't check itself (AutoCheck is off): it shows the new value.
            RefreshDisplay();
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            var state = CheckState;
            if (state == CheckState.Checked && Properties.RadioGroupIndex >= 0)
                foreach (CheckEdit other in GroupMates())
                    if (other.Checked) other.Checked = false;
            if (state == lastState) return;
            bool checkedChanged = (state == CheckState.Checked) != (lastState == CheckState.Checked);
            lastState = state;
            if (checkedChanged) Properties.Raise(nameof(CheckedChanged), this, EventArgs.Empty);
            Properties.Raise(nameof(CheckStateChanged), this, EventArgs.Empty);
        }

        /// <summary>The other radios of this one's group index under the nearest container that holds any
        /// (a page's radios may each sit in a panel of their own; another page's are another group).</summary>
        List<CheckEdit> GroupMates()
        {
            var mates = new List<CheckEdit>();
            for (Control container = Parent; container != null && mates.Count == 0; container = container.Parent)
                AddRadios(container, mates);
            return mates;
        }

        void AddRadios(Control container, List<CheckEdit> mates)
        {
            foreach (Control c in container.Controls)
            {
                if (c != this && c is CheckEdit other && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex) mates.Add(other);
                AddRadios(c, mates);
            }
        }

        protected override void UpdateDisplay()
        {
            if (box == null) return;
            box.CheckState = CheckState;
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (box == null) return;
            box.Text = Properties.Caption;
            box.ThreeState = Properties.AllowGrayed;
            var a = Properties.GlyphAlignment;
            box.CheckAlign = a == Utils.HorzAlignment.Far ? ContentAlignment.MiddleRight : a == Utils.HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            box.TextAlign = box.CheckAlign == ContentAlignment.MiddleRight ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            // Mono's CheckBox answers its default size as PreferredSize: the width is the caption's and the glyph's.
            if (Properties.AutoWidth) Width = TextRenderer.MeasureText(box.Text, box.Font).Width + 24;
        }
    }
}
