// Stand-in for DevExpress: an editor that drops down a panel of the form's; on close QueryResultValue
// gives the value and QueryDisplayText the text.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PopupContainerEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupContainerEdit();
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

        public event QueryResultValueEventHandler QueryResultValue { add => Properties.QueryResultValue += value; remove => Properties.QueryResultValue -= value; }
        public event QueryDisplayTextEventHandler QueryDisplayText { add => Properties.QueryDisplayText += value; remove => Properties.QueryDisplayText -= value; }

        protected override bool OwnsPopupControl => false;

        // Its panel is all it offers: the action button drops it down even as a plain "..." button.
        protected override void OnClickButton(EditorButton button)
        {
            base.OnClickButton(button);
            if (button.Kind == ButtonPredefines.Ellipsis && button.Index == Properties.ActionButtonIndex) { if (IsPopupOpen) ClosePopup(); else ShowPopup(); }
        }

        protected override Control CreatePopupControl()
        {
            var c = Properties.PopupControl;
            if (c == null) return null;
            c.OwnerEdit = this;
            c.Parent?.Controls.Remove(c);
            c.Visible = true;
            return c;
        }

        protected override object GetPopupValue(Control popup)
        {
            var e = new QueryResultValueEventArgs { Value = EditValue };
            Properties.Raise(nameof(QueryResultValue), this, e);
            return e.Value;
        }

        protected override string GetEditText()
        {
            var e = new QueryDisplayTextEventArgs(EditValue, base.GetEditText());
            Properties.Raise(nameof(QueryDisplayText), this, e);
            return e.DisplayText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Properties.PopupControl != null) Properties.PopupControl.OwnerEdit = null;
            base.Dispose(disposing);
        }
    }
}
