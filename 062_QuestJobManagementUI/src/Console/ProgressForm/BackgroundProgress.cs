/*
 * A progress dialog that stays hidden unless an error arrives. ShowDialog only stores the owner,
 * raises the activation event and returns OK at once. Close raises HandleDestroyed instead of
 * closing a form that was never shown.
 */
namespace Quest.JobManagement.UI.Console.ProgressForm
{
    using System;
    using System.Windows.Forms;

    internal class BackgroundProgress : Progress
    {
        private bool m_WasShowed;
        private IWin32Window m_owner;

        public new event EventHandler HandleDestroyed;

        public BackgroundProgress()
        {
        }

        public override DialogResult ShowDialog(IWin32Window owner)
        {
            this.m_owner = owner;
            this.Progress_Shown(this, EventArgs.Empty);
            return DialogResult.OK;
        }

        public override void Close()
        {
            if (this.m_WasShowed)
            {
                base.Close();
            }
            else if (this.HandleDestroyed != null)
            {
                this.HandleDestroyed(this, EventArgs.Empty);
            }
        }

        public override void AddException(string serverName, Exception ex)
        {
            this.PrepareFormForError();
            base.AddException(serverName, ex);
            if (!this.m_WasShowed)
            {
                this.m_WasShowed = true;
                // The flag is set before the modal call, so later AddException calls made while
                // the dialog is open only append text and do not show it again.
                base.ShowDialog(this.m_owner);
            }
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.ClientSize = new System.Drawing.Size(0x166, 0x77);
            base.Name = "BackgroundProgress";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
