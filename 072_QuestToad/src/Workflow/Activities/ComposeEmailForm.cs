/*
 * Shows a fixed-size modal dialog that hosts a ComposeEmailControl above OK and Cancel buttons.
 * The form stores no email data of its own: every property reads from or writes to the hosted
 * control. Callers set values before showing the dialog and read them back afterwards. Each button
 * carries a DialogResult, so clicking it closes the modal form with that result.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
    public class ComposeEmailForm : System.Windows.Forms.Form
    {
        // Methods
        public ComposeEmailForm()
        {
            // The properties below all go through composeEmailControl, which is created only
            // inside this call.
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose and only when one was created.
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons are anchored bottom-right so they stay in the corner. AcceptButton and
        /// CancelButton map Enter and Esc to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.sbtnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnOk = new DevExpress.XtraEditors.SimpleButton();
            this.composeEmailControl = new ComposeEmailControl();
            this.SuspendLayout();
            // 
            // sbtnCancel
            // 
            this.sbtnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.sbtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.sbtnCancel.Location = new System.Drawing.Point(413, 309);
            this.sbtnCancel.Name = "sbtnCancel";
            this.sbtnCancel.Size = new System.Drawing.Size(75, 23);
            this.sbtnCancel.TabIndex = 4;
            this.sbtnCancel.Text = "Cancel";
            // 
            // sbtnOk
            // 
            this.sbtnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.sbtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.sbtnOk.Location = new System.Drawing.Point(332, 309);
            this.sbtnOk.Name = "sbtnOk";
            this.sbtnOk.Size = new System.Drawing.Size(75, 23);
            this.sbtnOk.TabIndex = 3;
            this.sbtnOk.Text = "OK";
            // 
            // composeEmailControl
            // 
            this.composeEmailControl.Activity = null;
            this.composeEmailControl.Attachments = null;
            this.composeEmailControl.BCC = "";
            this.composeEmailControl.Body = "";
            this.composeEmailControl.CC = "";
            this.composeEmailControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.composeEmailControl.From = "";
            this.composeEmailControl.Location = new System.Drawing.Point(0, 0);
            this.composeEmailControl.Name = "composeEmailControl";
            this.composeEmailControl.Port = 0;
            this.composeEmailControl.Server = null;
            this.composeEmailControl.ServerAuthentication = null;
            this.composeEmailControl.Size = new System.Drawing.Size(500, 304);
            this.composeEmailControl.Subject = "";
            this.composeEmailControl.TabIndex = 0;
            this.composeEmailControl.To = "";
            this.composeEmailControl.UseFileForBody = false;
            // 
            // ComposeEmailForm
            // 
            this.AcceptButton = this.sbtnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.sbtnCancel;
            this.ClientSize = new System.Drawing.Size(500, 344);
            this.ControlBox = false;
            this.Controls.Add(this.sbtnCancel);
            this.Controls.Add(this.sbtnOk);
            this.Controls.Add(this.composeEmailControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ComposeEmailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Compose Email Form";
            this.ResumeLayout(false);

        }

        // Properties
        public string From
        {
            get { return this.composeEmailControl.From; }
            // The value goes straight to the control, so the form keeps no separate copy to keep
            // in step.
            set { this.composeEmailControl.From = value; }
        }

        public string To
        {
            get { return this.composeEmailControl.To; }
            set { this.composeEmailControl.To = value; }
        }            

        public string CC
        {
            get { return this.composeEmailControl.CC; }
            set { this.composeEmailControl.CC = value; }
        }

        public string Subject
        {
            get { return this.composeEmailControl.Subject; }
            set { this.composeEmailControl.Subject = value; }
        }

        public string Body
        {
            get { return this.composeEmailControl.Body; }
            set { this.composeEmailControl.Body = value; }
        }

        public System.Collections.Generic.List<FileDescription> Attachments
        {
            get { return this.composeEmailControl.Attachments; }
            set { this.composeEmailControl.Attachments = value; }
        }

        /// <summary>
        /// Email Server
        /// </summary>
        public string Server
        {
            get { return this.composeEmailControl.Server; }
            set { this.composeEmailControl.Server = value; }
        }

        /// <summary>
        /// Server Port
        /// </summary>
        public int Port
        {
            // The designer starts this at 0 until a caller assigns a port.
            get { return this.composeEmailControl.Port; }
            set { this.composeEmailControl.Port = value; }
        }

        /// <summary>
        /// The ServerAuthentication passed in.
        /// </summary>
        public SmtpServerAuthentication ServerAuthentication
        {
            get { return this.composeEmailControl.ServerAuthentication; }
            set { this.composeEmailControl.ServerAuthentication = value; }
        }

        /// <summary>
        /// Authentication needed to use the Server to email. 
        /// </summary>
        public bool AuthenticationNeeded
        {
            get
            {
                // This is true only for AutomaticWithSSLOnConnect. ServerAuthentication must be
                // set first, because the designer leaves it null and reading it then throws a
                // NullReferenceException.
                return this.composeEmailControl.ServerAuthentication.AuthenticationMethod == AuthenticationMethod.AutomaticWithSSLOnConnect;
            }
        }

        /// <summary>
        ///  User Name to authenticate to the email server.
        /// </summary>
        public string UserName
        {
            // This is read-only here, and the value comes from whatever the user entered in the
            // control.
            get { return this.composeEmailControl.UserName; }
        }

        /// <summary>
        /// Password for <see cref="UserName" />
        /// </summary>
        public string Password
        {
            get { return this.composeEmailControl.Password; }
        }
        
        public Activity Activity
        {
            get { return this.composeEmailControl.Activity; }
            set { this.composeEmailControl.Activity = value; }
        }

        // Fields
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This is internal, so other code in the assembly can use the control directly as well as
        /// through the wrapper properties.
        /// </summary>
        internal ComposeEmailControl composeEmailControl;
        private SimpleButton sbtnCancel;
        private SimpleButton sbtnOk;
    }
}
