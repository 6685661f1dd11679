/*
 * Collects an e-mail's sender, recipients, subject, body and SMTP server settings on a tour page
 * and keeps them in one EmailActivityEventArgs object that callers read through a property.
 * Outside design mode the constructor seeds that object from AutomationSettings.Instance. After
 * that, each editor's change and leave events copy its text into the object and rerun
 * ValidateInput, which marks empty required values with the ErrorProvider and sets hasErrors. The
 * server button edits the SMTP values through a modal dialog, and the buttons inside From and To
 * fill in the current user's address obtained through MAPI.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.EMail.SMTP;
using System.Collections.Generic;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    public class EmailSettingsControl : BaseTourControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl lblIntro;
        private DevExpress.XtraEditors.PanelControl panelEmailDetails;
        private DevExpress.XtraEditors.LabelControl lblTo;
        private DevExpress.XtraEditors.LabelControl lblFrom;
        private DevExpress.XtraEditors.TextEdit txtCC;
        private DevExpress.XtraEditors.LabelControl lblCC;
        private DevExpress.XtraEditors.TextEdit txtSubject;
        private DevExpress.XtraEditors.LabelControl lblSubject;
        private DevExpress.XtraEditors.ButtonEdit btneFrom;
        private DevExpress.XtraEditors.MemoEdit memBody;
        private DevExpress.XtraEditors.LabelControl lblBody;
        private DevExpress.XtraEditors.ButtonEdit btneTo;
        private DevExpress.XtraEditors.SimpleButton sbtnEmailServerSettings;
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Single store for every value the page collects; it is created only at run time, so in
        /// the designer it stays null.
        /// </summary>
        private EmailActivityEventArgs emailActivityEventArgs;
        /// <summary>
        /// Reads and writes the intro label's text directly; no copy is kept anywhere else.
        /// </summary>
        public string OpeningParagraph
        {
            get { return lblIntro.Text; }
            set { lblIntro.Text = value; }
        }

        /// <summary>
        /// Returns the live object, so a caller also sees edits made after reading it.
        /// </summary>
        public EmailActivityEventArgs EmailActivityEventArgs
        {
            get { return emailActivityEventArgs; }
        }

        public EmailSettingsControl() : base()
        {
            InitializeComponent();

            // Seeding runs only at run time, and in the designer emailActivityEventArgs stays
            // null, which is why ValidateInput checks the same flag.
            if (!Global.InDesignMode)
            {
                emailActivityEventArgs = new EmailActivityEventArgs();
                emailActivityEventArgs.SmtpPort = AutomationSettings.Instance.SmtpPort;
                emailActivityEventArgs.SmtpServer = AutomationSettings.Instance.SmtpServer;
                emailActivityEventArgs.From = AutomationSettings.Instance.DefaultFrom;
                emailActivityEventArgs.To = AutomationSettings.Instance.DefaultTo;

                // Credentials are copied only when the new args object already carries an
                // Authentication instance; this constructor never creates one.
                if (emailActivityEventArgs.Authentication != null)
                {
                    emailActivityEventArgs.Authentication.AuthenticationMethod = AutomationSettings.Instance.AuthenticationMethod;
                    emailActivityEventArgs.Authentication.UserName = AutomationSettings.Instance.UserName;
                    emailActivityEventArgs.Authentication.Password = AutomationSettings.Instance.Password;
                }
            }
        }

        /// <summary>
        /// The parameterless constructor runs first, so the settings defaults are in place before
        /// the texts are applied; the body goes into the editor, and Body is filled by that
        /// editor's EditValueChanged handler.
        /// </summary>
        public EmailSettingsControl(string openingParagraph, string body) : this()
        {
            this.OpeningParagraph = openingParagraph;
            memBody.Text = body;
        }

        /// <summary>
        /// errorProvider is created with the components container, so disposing the container also
        /// releases it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Every editor but the body has both EditValueChanged and Leave wired to one handler, so
        /// leaving a field copies and validates its text again even if it did not change.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailSettingsControl));
            this.lblIntro = new DevExpress.XtraEditors.LabelControl();
            this.panelEmailDetails = new DevExpress.XtraEditors.PanelControl();
            this.btneTo = new DevExpress.XtraEditors.ButtonEdit();
            this.btneFrom = new DevExpress.XtraEditors.ButtonEdit();
            this.memBody = new DevExpress.XtraEditors.MemoEdit();
            this.lblBody = new DevExpress.XtraEditors.LabelControl();
            this.txtSubject = new DevExpress.XtraEditors.TextEdit();
            this.lblSubject = new DevExpress.XtraEditors.LabelControl();
            this.txtCC = new DevExpress.XtraEditors.TextEdit();
            this.lblCC = new DevExpress.XtraEditors.LabelControl();
            this.lblTo = new DevExpress.XtraEditors.LabelControl();
            this.lblFrom = new DevExpress.XtraEditors.LabelControl();
            this.sbtnEmailServerSettings = new DevExpress.XtraEditors.SimpleButton();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelEmailDetails)).BeginInit();
            this.panelEmailDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btneTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memBody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblIntro.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.lblIntro, "lblIntro");
            this.helpTopicProvider.SetHelpFile(this.lblIntro, "");
            this.helpTopicProvider.SetHelpTopic(this.lblIntro, "");
            this.lblIntro.Name = "lblIntro";
            // 
            // panelEmailDetails
            // 
            this.panelEmailDetails.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelEmailDetails.Controls.Add(this.btneTo);
            this.panelEmailDetails.Controls.Add(this.btneFrom);
            this.panelEmailDetails.Controls.Add(this.memBody);
            this.panelEmailDetails.Controls.Add(this.lblBody);
            this.panelEmailDetails.Controls.Add(this.txtSubject);
            this.panelEmailDetails.Controls.Add(this.lblSubject);
            this.panelEmailDetails.Controls.Add(this.txtCC);
            this.panelEmailDetails.Controls.Add(this.lblCC);
            this.panelEmailDetails.Controls.Add(this.lblTo);
            this.panelEmailDetails.Controls.Add(this.lblFrom);
            this.helpTopicProvider.SetHelpFile(this.panelEmailDetails, "");
            this.helpTopicProvider.SetHelpTopic(this.panelEmailDetails, "");
            resources.ApplyResources(this.panelEmailDetails, "panelEmailDetails");
            this.panelEmailDetails.Name = "panelEmailDetails";
            // 
            // btneTo
            // 
            this.helpTopicProvider.SetHelpFile(this.btneTo, "");
            this.helpTopicProvider.SetHelpTopic(this.btneTo, "");
            resources.ApplyResources(this.btneTo, "btneTo");
            this.btneTo.Name = "btneTo";
            this.btneTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btneTo.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btneTo_ButtonClick);
            this.btneTo.EditValueChanged += new System.EventHandler(this.btneTo_EditValueChanged);
            this.btneTo.Leave += new System.EventHandler(this.btneTo_EditValueChanged);
            // 
            // btneFrom
            // 
            this.helpTopicProvider.SetHelpFile(this.btneFrom, "");
            this.helpTopicProvider.SetHelpTopic(this.btneFrom, "");
            resources.ApplyResources(this.btneFrom, "btneFrom");
            this.btneFrom.Name = "btneFrom";
            this.btneFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btneFrom.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btneFrom_ButtonClick);
            this.btneFrom.EditValueChanged += new System.EventHandler(this.btneFrom_EditValueChanged);
            this.btneFrom.Leave += new System.EventHandler(this.btneFrom_EditValueChanged);
            // 
            // memBody
            // 
            this.helpTopicProvider.SetHelpFile(this.memBody, "");
            this.helpTopicProvider.SetHelpTopic(this.memBody, "");
            resources.ApplyResources(this.memBody, "memBody");
            this.memBody.Name = "memBody";
            this.memBody.EditValueChanged += new System.EventHandler(this.memBody_EditValueChanged);
            // 
            // lblBody
            // 
            this.helpTopicProvider.SetHelpFile(this.lblBody, "");
            this.helpTopicProvider.SetHelpTopic(this.lblBody, "");
            resources.ApplyResources(this.lblBody, "lblBody");
            this.lblBody.Name = "lblBody";
            // 
            // txtSubject
            // 
            this.helpTopicProvider.SetHelpFile(this.txtSubject, "");
            this.helpTopicProvider.SetHelpTopic(this.txtSubject, "");
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.EditValueChanged += new System.EventHandler(this.txtSubject_EditValueChanged);
            this.txtSubject.Leave += new System.EventHandler(this.txtSubject_EditValueChanged);
            // 
            // lblSubject
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSubject, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSubject, "");
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            // 
            // txtCC
            // 
            this.helpTopicProvider.SetHelpFile(this.txtCC, "");
            this.helpTopicProvider.SetHelpTopic(this.txtCC, "");
            resources.ApplyResources(this.txtCC, "txtCC");
            this.txtCC.Name = "txtCC";
            this.txtCC.EditValueChanged += new System.EventHandler(this.txtCC_EditValueChanged);
            this.txtCC.Leave += new System.EventHandler(this.txtCC_EditValueChanged);
            // 
            // lblCC
            // 
            this.helpTopicProvider.SetHelpFile(this.lblCC, "");
            this.helpTopicProvider.SetHelpTopic(this.lblCC, "");
            resources.ApplyResources(this.lblCC, "lblCC");
            this.lblCC.Name = "lblCC";
            // 
            // lblTo
            // 
            this.helpTopicProvider.SetHelpFile(this.lblTo, "");
            this.helpTopicProvider.SetHelpTopic(this.lblTo, "");
            resources.ApplyResources(this.lblTo, "lblTo");
            this.lblTo.Name = "lblTo";
            // 
            // lblFrom
            // 
            this.helpTopicProvider.SetHelpFile(this.lblFrom, "");
            this.helpTopicProvider.SetHelpTopic(this.lblFrom, "");
            resources.ApplyResources(this.lblFrom, "lblFrom");
            this.lblFrom.Name = "lblFrom";
            // 
            // sbtnEmailServerSettings
            // 
            resources.ApplyResources(this.sbtnEmailServerSettings, "sbtnEmailServerSettings");
            this.helpTopicProvider.SetHelpFile(this.sbtnEmailServerSettings, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnEmailServerSettings, "");
            this.sbtnEmailServerSettings.Name = "sbtnEmailServerSettings";
            this.sbtnEmailServerSettings.Click += new System.EventHandler(this.sbtnEmailServerSettings_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // EmailSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sbtnEmailServerSettings);
            this.Controls.Add(this.panelEmailDetails);
            this.Controls.Add(this.lblIntro);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "EmailSettingsControl";
            this.Load += new System.EventHandler(this.EmailSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelEmailDetails)).EndInit();
            this.panelEmailDetails.ResumeLayout(false);
            this.panelEmailDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btneTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memBody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region BaseTourControl Members

        /// <summary>
        /// Clears every mark and hasErrors first, so only problems found in this pass remain; the
        /// checks are independent, so several fields can be marked at once. Only null or empty
        /// values fail: a non-empty From such as abc passes, and Cc is not checked at all.
        /// </summary>
        internal override void ValidateInput()
        {
            if (!Global.InDesignMode)
            {
                errorProvider.Clear();
                hasErrors = false;

                if (String.IsNullOrEmpty(emailActivityEventArgs.From))
                {
                    errorProvider.SetError(btneFrom, Global.GetString(
                        typeof(EmailSettingsControl),
                        @"Please input a valid e-mail address."));
                    hasErrors = true;
                }
                if (String.IsNullOrEmpty(emailActivityEventArgs.To))
                {
                    errorProvider.SetError(btneTo, Global.GetString(
                        typeof(EmailSettingsControl),
                        @"Please input a valid e-mail address."));
                    hasErrors = true;
                }
                if (String.IsNullOrEmpty(emailActivityEventArgs.Subject))
                {
                    errorProvider.SetError(txtSubject, Global.GetString(
                        typeof(EmailSettingsControl),
                        @"Please input a valid subject."));
                    hasErrors = true;
                }
                if (String.IsNullOrEmpty(emailActivityEventArgs.Body))
                {
                    errorProvider.SetError(memBody, Global.GetString(
                        typeof(EmailSettingsControl),
                        @"Please input a valid e-mail body."));
                    hasErrors = true;
                }

                // A missing server and a zero port both put the same message on the settings
                // button, because the page has no editor of its own for either value.
                if (String.IsNullOrEmpty(emailActivityEventArgs.SmtpServer))
                {
                    errorProvider.SetError(sbtnEmailServerSettings, Global.GetString(
                        typeof(EmailSettingsControl),
                        @"Please validate your SMTP server settings."));
                    hasErrors = true;
                }
                // A port of 0 counts as not set.
                if (emailActivityEventArgs.SmtpPort == 0)
                {
                    errorProvider.SetError(sbtnEmailServerSettings, Global.GetString(
                        typeof(EmailSettingsControl),
                        @"Please validate your SMTP server settings."));
                    hasErrors = true;
                }

                // Runs after hasErrors holds its final value for this pass.
                base.ValidateInput();
            }
        }

        #endregion

        /// <summary>
        /// When the address lookup fails the result is empty, which clears the field.
        /// </summary>
        private void btneFrom_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            btneFrom.Text = GetDefaultEmailAddress();
        }

        private void btneTo_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            btneTo.Text = GetDefaultEmailAddress();
        }

        private void sbtnEmailServerSettings_Click(object sender, EventArgs e)
        {
            EmailServerSettingsForm settingsForm = new EmailServerSettingsForm();
            // The dialog opens with the values currently in the args object.
            settingsForm.Server = EmailActivityEventArgs.SmtpServer;
            settingsForm.Port = EmailActivityEventArgs.SmtpPort;
            settingsForm.ServerAuthentication = EmailActivityEventArgs.Authentication;

            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                emailActivityEventArgs.SmtpServer = settingsForm.Server;
                emailActivityEventArgs.SmtpPort = settingsForm.Port;
                emailActivityEventArgs.Authentication.AuthenticationMethod = settingsForm.ServerAuthentication.AuthenticationMethod;
                // User name and password are copied only when the dialog reports that
                // authentication is needed; otherwise the earlier credentials stay in the args
                // object.
                if (settingsForm.AuthenticationNeeded)
                {
                    emailActivityEventArgs.Authentication.UserName = settingsForm.UserName;
                    emailActivityEventArgs.Authentication.Password = settingsForm.Password;
                }
            }

            // Runs on OK and Cancel alike, so the button's error mark matches the settings after
            // the dialog closes.
            this.ValidateInput();
        }

        ///<summary>
        /// Gets the Default Outlook's email address</summary>
        ///<returns>
        /// Outlook's email address</returns>
        private string GetDefaultEmailAddress()
        {
            // Stays empty when MAPI is missing or the lookup throws.
            string senderAddress = string.Empty;

            if (!MapiUtils.IsMapiInstalled())
            {
                ConfirmationForm.Show(Global.MainForm,
                ConfirmationButtons.OK,
                    DialogResult.Cancel,
                    SystemIcons.Warning,
                    Global.ApplicationTitle,
                    Global.GetString(typeof(EmailSettingsControl),
                    @"MAPI is not installed." + '\n' + @"Request for email address cannot be accomplished"));

                return senderAddress;
            }
            try
            {
                senderAddress = MapiUtils.GetCurrentUserSMTPAddress();
            }
            catch (Exception ex)
            {
                // Shows the exception's message followed by the same closing sentence as the
                // missing-MAPI warning; the method still returns the empty address.
                ConfirmationForm.Show(Global.MainForm,
                ConfirmationButtons.OK,
                    DialogResult.Cancel,
                    SystemIcons.Warning,
                    Global.ApplicationTitle,
                    Global.GetString(typeof(EmailSettingsControl),
                    ex.Message + '\n' + @"Request for email address cannot be accomplished"));
            }
            return senderAddress;
        }

        /// <summary>
        /// From, To and Cc are trimmed before they are stored, so an address of only spaces becomes
        /// empty and fails validation.
        /// </summary>
        private void btneFrom_EditValueChanged(object sender, EventArgs e)
        {
            emailActivityEventArgs.From = btneFrom.Text.Trim();
            ValidateInput();
        }

        private void btneTo_EditValueChanged(object sender, EventArgs e)
        {
            emailActivityEventArgs.To = btneTo.Text.Trim();
            ValidateInput();
        }

        private void txtCC_EditValueChanged(object sender, EventArgs e)
        {
            emailActivityEventArgs.Cc = txtCC.Text.Trim();
            ValidateInput();
        }

        /// <summary>
        /// Subject and body are stored as typed: a subject of three spaces is not empty, so
        /// ValidateInput accepts it, while a From of three spaces trims to empty and is marked.
        /// </summary>
        private void txtSubject_EditValueChanged(object sender, EventArgs e)
        {
            emailActivityEventArgs.Subject = txtSubject.Text;
            ValidateInput();
        }

        private void memBody_EditValueChanged(object sender, EventArgs e)
        {
            emailActivityEventArgs.Body = memBody.Text;
            ValidateInput();
        }

        /// <summary>
        /// Validates once when the page loads, so empty required fields are marked before the user
        /// types anything.
        /// </summary>
        private void EmailSettingsControl_Load(object sender, EventArgs e)
        {
            ValidateInput();
        }
    }
}
