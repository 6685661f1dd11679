// Stand-in for DevExpress: a progress bar at a position within its range.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : ProgressBarBaseControl
    {
        public ProgressBarControl() { base.EditValue = 0; ApplyProperties(); }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemProgressBar();
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;

        public int Position
        {
            // A text value (the status bar's "1 task" left from a marquee) that is no number is 0.
            get => EditValue is string s ? (int.TryParse(s, out int p) ? p : 0) : EditValue == null || EditValue is DBNull ? 0 : Convert.ToInt32(EditValue);
            set => EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value));
        }

        public void Increment(int value) => Position += value;
        public void PerformStep() => Position += Properties.Step;

        protected override void UpdateDisplay()
        {
            Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, Position));
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (Bar == null) return;
            // The WinForms bar takes no negative bounds (a script engine's unknown total is -1).
            Bar.Minimum = Math.Max(0, Math.Min(Properties.Minimum, Properties.Maximum));
            Bar.Maximum = Math.Max(Bar.Minimum, Properties.Maximum);
            Bar.Step = Properties.Step;
        }
    }
}
