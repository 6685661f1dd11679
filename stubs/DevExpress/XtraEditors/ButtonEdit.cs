// Stand-in for DevExpress: a text editor with buttons beside the text; a button raises ButtonPressed
// and ButtonClick with itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Builds a WinForms Button for each visible editor button and docks it to the side that button
    /// asks for, while spin buttons are stacked in one narrow column; DevExpress paints its editor
    /// buttons itself instead of hosting child controls. After a property change the buttons are
    /// rebuilt only when a snapshot of what they show has changed. A left mouse-down raises
    /// ButtonPressed, a click goes through PerformClick to ButtonClick, and a button's shortcut key
    /// raises ButtonPressed and then clicks it.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        readonly List<Button> buttonControls = new List<Button>();
        Panel spinColumn;
        object[] shownButtons;

        public ButtonEdit() { CreateButtons(); }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick { add => Properties.ButtonClick += value; remove => Properties.ButtonClick -= value; }
        public event ButtonPressedEventHandler ButtonPressed { add => Properties.ButtonPressed += value; remove => Properties.ButtonPressed -= value; }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (TextBox == null) return;
            var style = Properties.TextEditStyle;
            // HideTextEditor still shows the text; only typing is off.
            TextBox.ReadOnly = Properties.ReadOnly || style != TextEditStyles.Standard;
            CreateButtons();
        }

        /// <summary>One WinForms button per visible editor button, at the right (or left) edge.</summary>
        void CreateButtons()
        {
            if (TextBox == null) return;
            // Rebuilt only when what they show changed: a rebuild for another setting (a combo box
            // filling its list as it is entered) disposed the button being clicked.
            var shown = Properties.Buttons.Where(eb => eb.Visible).SelectMany(eb => new object[] { eb, eb.Kind, eb.DisplayText, eb.Image, eb.Enabled, eb.IsLeft, eb.Width, eb.ToolTip }).Concat(new object[] { Properties.ReadOnly, Font }).ToArray();
            if (shownButtons != null && shown.SequenceEqual(shownButtons)) return;
            shownButtons = shown;
            foreach (var b in buttonControls) { Controls.Remove(b); b.Dispose(); }
            buttonControls.Clear();
            if (spinColumn != null) { Controls.Remove(spinColumn); spinColumn.Dispose(); spinColumn = null; }
            foreach (var eb in Properties.Buttons)
            {
                if (!eb.Visible) continue;
                var b = new Button
                {
                    Text = eb.DisplayText, Image = eb.Image, Tag = eb, TabStop = false, FlatStyle = FlatStyle.System,
                    Enabled = eb.Enabled && !Properties.ReadOnly, Dock = eb.IsLeft ? DockStyle.Left : DockStyle.Right,
                    Width = eb.Width > 0 ? eb.Width : Math.Max(18, TextRenderer.MeasureText(eb.DisplayText, Font).Width + 8),
                };
                if (eb.Kind == ButtonPredefines.SpinUp || eb.Kind == ButtonPredefines.SpinDown)
                {
                    // A spin editor's up and down buttons share one narrow column, one above the
                    // other, and leave the width to the number.
                    if (spinColumn == null)
                    {
                        spinColumn = new Panel { Dock = DockStyle.Right, Width = 16 };
                        spinColumn.Resize += (s, e) => { if (spinColumn.Controls.Count > 0) spinColumn.Controls[spinColumn.Controls.Count - 1].Height = spinColumn.ClientSize.Height / 2; };
                        Controls.Add(spinColumn);
                    }
                    // Too low for a text arrow: drawn as a scroll button.
                    var up = eb.Kind == ButtonPredefines.SpinUp;
                    b.Text = string.Empty;
                    b.Paint += (s, e) => ControlPaint.DrawScrollButton(e.Graphics, ((Control)s).ClientRectangle, up ? ScrollButton.Up : ScrollButton.Down, ((Control)s).Enabled ? ButtonState.Normal : ButtonState.Inactive);
                    b.Dock = spinColumn.Controls.Count == 0 ? DockStyle.Top : DockStyle.Fill;
                    b.Height = Math.Max(1, Height / 2);
                    spinColumn.Controls.Add(b);
                    if (b.Dock == DockStyle.Fill) b.BringToFront();
                }
                if (!string.IsNullOrEmpty(eb.ToolTip)) ActiveToolTipController.SetToolTip(b, eb.ToolTip);
                var button = eb;
                b.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) OnButtonPressed(button); };
                b.Click += (s, e) => PerformClick(button);
                buttonControls.Add(b);
                if (b.Parent == null) Controls.Add(b);
            }
        }

        protected virtual void OnButtonPressed(EditorButton button) =>
            Properties.Raise(nameof(ButtonPressed), this, new ButtonPressedEventArgs(button));

        protected virtual void OnClickButton(EditorButton button) =>
            Properties.Raise(nameof(ButtonClick), this, new ButtonPressedEventArgs(button));

        public void PerformClick(EditorButton button)
        {
            if (button == null || !button.Enabled) return;
            OnClickButton(button);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            foreach (var b in Properties.Buttons)
                if (b.Shortcut.IsExist && b.Shortcut.Key == e.KeyData) { e.Handled = true; OnButtonPressed(b); PerformClick(b); return; }
        }
    }
}
