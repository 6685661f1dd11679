// Stand-in for DevExpress: a one-line text editor over a WinForms TextBox; with a numeric or date mask
// the typed text becomes a number or a date.
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox TextBox;

        public TextEdit()
        {
            TextBox = CreateTextBox();
            AddInnerControl(TextBox);
            TextBox.TextChanged += (s, e) => { if (!UpdatingDisplay) OnTextBoxChanged(); };
            Height = TextBox.PreferredHeight;
            ApplyProperties();
        }

        protected virtual TextBox CreateTextBox() => new TextBox();
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        public int SelectionStart { get => TextBox.SelectionStart; set => TextBox.SelectionStart = value; }
        public int SelectionLength { get => TextBox.SelectionLength; set => TextBox.SelectionLength = value; }
        public string SelectedText { get => TextBox.SelectedText; set => TextBox.SelectedText = value; }
        public bool CanUndo => TextBox.CanUndo;

        public override string Text
        {
            get => TextBox == null ? base.Text : TextBox.Text;
            set => EditValue = value;
        }

        protected virtual void OnTextBoxChanged() => SetEditValueFromUser(ParseText(TextBox.Text));

        /// <summary>The edit value for typed text: ParseEditValue, else the mask's kind, else the text.</summary>
        protected virtual object ParseText(string text)
        {
            var v = Properties.ParseValue(text, out bool handled);
            if (handled) return v;
            // No mask is applied while typing, unlike DevExpress, where the mask blocks input that
            // does not fit it; here text that fails to parse simply stays a string edit value.
            switch (Properties.Mask.MaskType)
            {
                case MaskType.Numeric:
                    if (text.Length == 0) return null;
                    return decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? (object)d : text;
                case MaskType.DateTime:
                case MaskType.DateTimeAdvancingCaret:
                    if (text.Length == 0) return null;
                    return DateTime.TryParse(text, out var t) ? (object)t : text;
            }
            return text;
        }

        /// <summary>The text the box shows for the edit value (edit format while editable).</summary>
        protected virtual string GetEditText()
        {
            var v = EditValue;
            if (v == null || v is DBNull) return "";
            if (Properties.Mask.MaskType != MaskType.None && Properties.Mask.EditMask.Length > 0 && v is IFormattable f && !(v is string))
            {
                try { return f.ToString(Properties.Mask.EditMask, CultureInfo.CurrentCulture); } catch (FormatException) { }
            }
            return Properties.GetDisplayText(Properties.EditFormat.FormatType != Utils.FormatType.None ? Properties.EditFormat : Properties.DisplayFormat, v);
        }

        protected override void UpdateDisplay()
        {
            var text = GetEditText();
            if (TextBox.Text != text) TextBox.Text = text;
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (TextBox == null) return;
            var p = Properties;
            TextBox.ReadOnly = p.ReadOnly;
            TextBox.PasswordChar = p.PasswordChar;
            TextBox.UseSystemPasswordChar = p.UseSystemPasswordChar;
            // A MaxLength of 0 limits the box to 32767 characters here, while in DevExpress 0
            // means no limit.
            TextBox.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            TextBox.CharacterCasing = p.CharacterCasing;
            TextBox.HideSelection = p.HideSelection;
            TextBox.BorderStyle = p.BorderStyle == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            if (p.Appearance.Options.UseTextOptions)
                TextBox.TextAlign = p.Appearance.TextOptions.HAlignment == Utils.HorzAlignment.Far ? HorizontalAlignment.Right
                    : p.Appearance.TextOptions.HAlignment == Utils.HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
        }

        public override void SelectAll() => TextBox.SelectAll();
        public void Select(int start, int length) => TextBox.Select(start, length);
        public void DeselectAll() => TextBox.DeselectAll();
        public void ScrollToCaret() => TextBox.ScrollToCaret();
        public void Copy() => TextBox.Copy();
        public void Cut() => TextBox.Cut();
        public void Paste() => TextBox.Paste();
        public void Undo() => TextBox.Undo();
    }
}
