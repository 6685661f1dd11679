// Stand-in for DevExpress: a number editor with up/down buttons, arrow keys and the mouse wheel,
// held within the item's range.
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class SpinEdit : ButtonEdit
    {
        public SpinEdit() { base.EditValue = 0m; RefreshDisplay(); }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

        public decimal Value
        {
            get => ToDecimal(EditValue);
            set => EditValue = Properties.Clamp(value);
        }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value == null || value is DBNull ? value : (object)Properties.Clamp(ToDecimal(value));
        }

        static decimal ToDecimal(object v)
        {
            if (v == null || v is DBNull) return 0m;
            if (v is string s) return decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? d : 0m;
            try { return Convert.ToDecimal(v, CultureInfo.CurrentCulture); } catch (Exception) { return 0m; }
        }

        protected override object ParseText(string text)
        {
            var v = Properties.ParseValue(text, out bool handled);
            if (handled) return v;
            if (text.Length == 0 && Properties.AllowNullValue) return null;
            return decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? Properties.Clamp(d) : EditValue;
        }

        protected override void OnLeave(EventArgs e) { base.OnLeave(e); RefreshDisplay(); }

        void Spin(int direction)
        {
            if (Properties.ReadOnly) return;
            SetEditValueFromUser(Properties.Clamp(Value + direction * Properties.Increment));
            RefreshDisplay();
        }

        protected override void OnClickButton(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.SpinUp || button.Kind == ButtonPredefines.SpinRight) Spin(1);
            else if (button.Kind == ButtonPredefines.SpinDown || button.Kind == ButtonPredefines.SpinLeft) Spin(-1);
            base.OnClickButton(button);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) { Spin(e.KeyCode == Keys.Up ? 1 : -1); e.Handled = true; return; }
            base.OnKeyDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (Focused || ContainsFocus) Spin(Math.Sign(e.Delta));
        }
    }
}
