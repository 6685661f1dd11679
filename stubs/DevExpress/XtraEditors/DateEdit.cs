// Stand-in for DevExpress: a date editor whose drop-down is a month calendar; typed text is parsed as a date.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class DateEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        public DateTime DateTime
        {
            get => EditValue is DateTime d ? d : Properties.NullDate;
            set => EditValue = value;
        }

        public event EventHandler DateTimeChanged;

        protected override void OnEditValueChanged() { base.OnEditValueChanged(); DateTimeChanged?.Invoke(this, EventArgs.Empty); }

        protected override object ParseText(string text)
        {
            var v = Properties.ParseValue(text, out bool handled);
            if (handled) return v;
            if (text.Length == 0) return null;
            return DateTime.TryParse(text, out var d) ? (object)d : EditValue;
        }

        protected override string GetEditText()
        {
            if (!(EditValue is DateTime d)) return base.GetEditText();
            var f = Properties.EditFormat.FormatString;
            if (string.IsNullOrEmpty(f)) f = Properties.DisplayFormat.FormatString;
            if (string.IsNullOrEmpty(f)) f = Properties.Mask.EditMask;
            return d.ToString(string.IsNullOrEmpty(f) ? "d" : f);
        }

        protected override void OnLeave(EventArgs e) { base.OnLeave(e); RefreshDisplay(); }

        protected override Control CreatePopupControl()
        {
            // The drop-down here is a WinForms MonthCalendar that closes as soon as a date is
            // picked, unlike DevExpress, whose DateEdit drops down its own calendar control.
            var c = new MonthCalendar { MaxSelectionCount = 1, ShowToday = Properties.ShowToday, ShowWeekNumbers = Properties.ShowWeekNumbers };
            c.DateSelected += (s, e) => ClosePopup();
            return c;
        }

        protected override void OnPopupShowing(Control popup)
        {
            var c = (MonthCalendar)popup;
            if (EditValue is DateTime d && d >= c.MinDate && d <= c.MaxDate) c.SetDate(d);
            popup.Size = c.SingleMonthSize;
        }

        protected override object GetPopupValue(Control popup)
        {
            var d = ((MonthCalendar)popup).SelectionStart.Date;
            return EditValue is DateTime old ? d + old.TimeOfDay : d;
        }
    }
}
