/*
 * Covers a parent control with an overlay saying the connection is locked, plus a Retry button.
 * The constructor sizes it to the parent and subscribes to the parent's Resize and to
 * NotificationManager.ConnectionLockedEventHandler; an unlock event for the same connection
 * disposes the overlay, and Dispose removes both subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using DevExpress.XtraEditors;

namespace Quest.Toad.DatabaseBrowser
{
    public class LockedControl : XtraUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private SimpleButton retryButton;
        private LabelControl labelControl;
        /// <summary>
        /// Compared by reference with the connection of each lock event.
        /// </summary>
        private IConnection connection;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Parent != null)
                {
                    // The handler was added to the constructor's control, so this removal only
                    // takes effect while that control is still Parent.
                    Parent.Resize -= ParentResize;
                }
                NotificationManager.ConnectionLockedEventHandler -= NotificationManager_ConnectionLockedEventHandler;
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            retryButton = new SimpleButton();
            labelControl = new LabelControl();
            SuspendLayout();
            // 
            // retryButton
            // 
            retryButton.Location = new Point(110, 112);
            retryButton.Name = "retryButton";
            retryButton.Size = new Size(75, 23);
            retryButton.TabIndex = 1;
            retryButton.Text = "Retry";
            retryButton.Click += new EventHandler(retryButton_Click);
            // 
            // labelControl
            // 
            labelControl.Appearance.Options.UseTextOptions = true;
            labelControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            labelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControl.Location = new Point(50, 79);
            labelControl.Name = "labelControl";
            labelControl.Size = new Size(211, 27);
            labelControl.TabIndex = 2;
            labelControl.Text = "Disabled due to a detected server lock";
            // 
            // LockedControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelControl);
            Controls.Add(retryButton);
            Name = "LockedControl";
            Size = new Size(292, 266);
            Resize += LockedControl_Resize;
            ResumeLayout(false);
        }

        #endregion

        public LockedControl(Control control, IConnection connection)
        {
            InitializeComponent();

            Location = new Point(0, 0);
            // Parent is set before ParentResize so the overlay takes the parent's size at once;
            // BringToFront puts it above the parent's other children.
            Parent = control;
            ParentResize(null, null);
            BringToFront();

            this.connection = connection;

            control.Resize += ParentResize;
            NotificationManager.ConnectionLockedEventHandler += NotificationManager_ConnectionLockedEventHandler;
        }

        private void NotificationManager_ConnectionLockedEventHandler(object sender, ConnectionLockedEventArgs e)
        {
            // Only a lock event for this same connection with Locked set to false removes the
            // overlay.
            if (e.Connection == connection && e.Locked == false)
            {
                Dispose();
            }
        }

        private void LockedControl_Resize(object sender, EventArgs e)
        {
            // Centres label and button as one block with a 10-pixel gap. Example: label 27, button
            // 23, Height 266 gives m 30, label top 103, button top 140, leaving 10 pixels after
            // the label's bottom at 130.
            int m = (10 + labelControl.Height + retryButton.Height) / 2;

            labelControl.Location = new Point((Width - labelControl.Width) / 2, Height / 2 - m);
            retryButton.Location = new Point((Width - retryButton.Width) / 2, Height / 2 + m - retryButton.Height);
        }

        private void ParentResize(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                Size = Parent.Size;
            }
        }

        private void retryButton_Click(object sender, EventArgs e)
        {
            // Raises the event with Locked set to false; this overlay removes itself on a
            // Locked value of false.
            NotificationManager.ConnectionLocked(this, new ConnectionLockedEventArgs(connection, false));
        }
    }
}
