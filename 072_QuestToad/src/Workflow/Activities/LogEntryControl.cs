/*
 * Property panel for a LogActivity with a single memo box for the log message. LoadActivityValues
 * copies the activity's Message into the box. Edits flow back through UpdateActivity when the
 * delayed edit-changed event fires (1000 ms) or when the box loses focus. Validation errors
 * reported for the activity are all shown against the memo box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Quest.Toad.Controls;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Log Activity UI
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.AllFlags)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = @"FullTrust")]
    public class LogEntryControl : BaseEntryControl
    {
        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MemoEdit meMessage;
        private ToadLabel tlblMessage;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>        
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only on an explicit dispose. The base
            // class then finishes the cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.meMessage = new DevExpress.XtraEditors.MemoEdit();
            this.tlblMessage = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.meMessage.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // meMessage
            // 
            this.meMessage.AllowDrop = true;
            this.meMessage.Location = new System.Drawing.Point(14, 25);
            this.meMessage.Name = "meMessage";
            this.meMessage.Properties.EditValueChangedDelay = 1000;
            this.meMessage.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Delayed;
            this.meMessage.Size = new System.Drawing.Size(487, 147);
            this.meMessage.TabIndex = 1;
            this.meMessage.EditValueChanged += new System.EventHandler(this.meMessage_EditValueChanged);
            this.meMessage.Leave += new System.EventHandler(this.meMessage_EditValueChanged);
            // 
            // tlblMessage
            // 
            this.tlblMessage.AutoSize = true;
            this.tlblMessage.Location = new System.Drawing.Point(11, 7);
            this.tlblMessage.Name = "tlblMessage";
            this.tlblMessage.Size = new System.Drawing.Size(70, 13);
            this.tlblMessage.TabIndex = 9;
            this.tlblMessage.Text = "Log message";
            this.tlblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LogEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.meMessage);
            this.Controls.Add(this.tlblMessage);
            this.Name = "LogEntryControl";
            this.Size = new System.Drawing.Size(521, 190);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.meMessage.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Constructor
        /// </summary>
        public LogEntryControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Called by the designer to load the activity values into the UI controls
        /// </summary>
        public override void LoadActivityValues()
        {
            // The handler is detached while the box is filled, so loading the activity's own value
            // does not write it back as an edit.
            this.meMessage.EditValueChanged -= new EventHandler(meMessage_EditValueChanged);
            this.meMessage.Text = (CurrentActivity as LogActivity).Message;
            this.meMessage.EditValueChanged += new EventHandler(meMessage_EditValueChanged);
        }

        /// <summary>
        /// Runs on the delayed edit-changed event and on Leave. An update happens only when the
        /// trimmed text differs from the trimmed stored Message. For example, "hi " against "hi"
        /// causes no update.
        /// </summary>
        private void meMessage_EditValueChanged(object sender, EventArgs e)
        {
            string message = this.meMessage.Text.Trim();
            if (!((CurrentActivity as LogActivity).Message.Trim().Equals(message)))
            {
                UpdateActivity(GetPropertyDescriptor("Message"), message);
            }
        }

        /// <summary>
        /// Gets the seet of validation erors for the current activity
        /// </summary>
        /// <param name="errors"></param>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            // Every error's text is collected, whatever its number, and all of them are attached
            // to the message box.
            List<string> messages = new List<string>();

            foreach (ValidationError error in errors)
            {
                switch (error.ErrorNumber)
                {
                    case 100: // Message
                        messages.Add(error.ErrorText);
                        break;
                    case 200:
                        messages.Add(error.ErrorText);
                        break;
                    default:
                        messages.Add(error.ErrorText);
                        break;
                }
            }
            SetControlErrors(messages, this.meMessage);
        }
    }
}
