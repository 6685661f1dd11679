/*
 * Shows a wait cursor while instances created on the UI thread are alive. A static count lets
 * nested instances share one cursor pushed on the main form, which is popped when the count drops
 * back to zero. If another form is active, its cursor is saved and switched to the wait cursor
 * too. Dispose, or else the finalizer, undoes this, posting the cleanup to the UI thread when
 * called from elsewhere.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Plugin;

namespace Quest.Toad.Processing
{
    public sealed class Busy : IDisposable
    {
        #region fields
        /// <summary>
        /// Shared by all instances; only UI-thread instances change it, without locking.
        /// </summary>
        private static int count;
        private static int cursorHandle;
        private Form otherForm;
        private Cursor oldCursor;
        private bool foreground = false;
        #endregion

        ~Busy()
        {
            RemoveCursor();
        }

        private void RemoveCursor()
        {
            if (this.foreground)
            {
                // Example with two nested instances: the first release drops the count from 2 to 1
                // and clears nothing unless it saved another form; the second release drops it to
                // 0 and pops the cursor.
                if ((--count == 0) || (this.otherForm != null))
                {
                    if (Plugin.Plugin.InvokeRequired)
                        Plugin.Plugin.BeginInvoke(new ThreadStart(ClearCursor), new object[0]);
                    else
                        this.ClearCursor();
                } 
            }
        }

        private void ClearCursor()
        {
            if (cursorHandle != 0)
            {
                Plugin.Plugin.MainForm.PopCursor(cursorHandle);
                cursorHandle = 0;
            }
            if (this.otherForm != null && this.otherForm.Created)
            {
                if (this.otherForm.Cursor == Cursors.WaitCursor)
                {
                    this.otherForm.Cursor = oldCursor;
                }
            }
        }

        public Busy()
        {
            if (!Plugin.Plugin.InvokeRequired)
            {
                this.foreground = true;
                if ((count++ == 0) && (cursorHandle == 0) && (Plugin.Plugin.MainForm != null))
                {
                    cursorHandle = Plugin.Plugin.MainForm.PushCursor(Cursors.WaitCursor);
                }
                if ((Form.ActiveForm != null) && (Form.ActiveForm != Plugin.Plugin.MainForm))
                {
                    this.otherForm = Form.ActiveForm;
                    this.oldCursor = this.otherForm.Cursor;
                    this.otherForm.Cursor = Cursors.WaitCursor;
                }
            }
        }

        public void Dispose()
        {
            this.RemoveCursor();
            // Stops the finalizer from running RemoveCursor and decrementing the count a second
            // time.
            GC.SuppressFinalize(this);
        }
    }
}
