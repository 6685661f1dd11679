/*
 * Binds a send-email workflow activity to an editor panel: sender, To/CC/BCC, subject, inline body
 * or body file, logging choice, attachments and SMTP server settings. LoadActivityValues copies
 * the activity into the editors with their change handlers detached and the loading flag raised,
 * so filling the form writes nothing back. After that, each editor's buffered change event, and
 * its Leave event, compares the text with the activity and passes a differing value to
 * UpdateActivity along with that property's descriptor. The attachment and server dialogs set
 * activity properties directly and then call UpdateActivity with no arguments.
 * UpdateValidationErrors routes validator errors, by error number, to five of the controls.
 */
using System.ComponentModel.Design;
using System.Workflow.ComponentModel.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using System.Workflow.ComponentModel.Compiler;
using System.Drawing;
using Quest.Toad.Automation;
using Quest.Toad.Controls;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.EMail.SMTP;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public class SendEmailEntryControl : BaseEntryControl
    {
        private System.ComponentModel.IContainer components;
        private ToadLabel tlblBody;
        private ToadLabel tlblSubject;
        private ToadLabel tlblCC;
        private ToadLabel tlblTo;
        private ToadLabel tlblFrom;
        private DevExpress.XtraEditors.TextEdit teCC;
        private DevExpress.XtraEditors.TextEdit teSubject;
        private DevExpress.XtraEditors.MemoEdit meBody;
        private DevExpress.XtraEditors.SimpleButton sbtnAttachments;
        private DevExpress.XtraEditors.SimpleButton sbtnEmailServerSettings;
        private ToadLabel tlblIncludeLogging;
        private DevExpress.XtraEditors.ComboBoxEdit cbeIncludeLogging;
        private ToadLabel tlblBCC;
        private DevExpress.XtraEditors.TextEdit teBCC;
        private DevExpress.XtraEditors.ButtonEdit beFileForBody;
        private DevExpress.XtraEditors.ButtonEdit btneFrom;
        private DevExpress.XtraEditors.ButtonEdit btneTo;
        private ToadLabel tlblUseFileForBody;
        /// <summary>
        /// Set only while LoadActivityValues runs. The body-file and logging handlers check it so
        /// that values being loaded are not written back as edits.
        /// </summary>
        private bool loading;

        public SendEmailEntryControl()
        {
            InitializeComponent();
            // Puts the caret in the To field when the panel opens.
            btneTo.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text editors use Buffered firing with a 1000 ms delay, so EditValueChanged is raised
        /// after typing pauses rather than on every keystroke. Leave is wired to the same handler
        /// so an edit is committed when focus moves away before the delay runs out. The logging
        /// combo's items are read by index and cast to Emailinclude, so their order must match that
        /// enum's numbering.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject fromButtonAppearance = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject toButtonAppearance = new DevExpress.Utils.SerializableAppearanceObject();
            this.teCC = new DevExpress.XtraEditors.TextEdit();
            this.teSubject = new DevExpress.XtraEditors.TextEdit();
            this.meBody = new DevExpress.XtraEditors.MemoEdit();
            this.sbtnEmailServerSettings = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnAttachments = new DevExpress.XtraEditors.SimpleButton();
            this.cbeIncludeLogging = new DevExpress.XtraEditors.ComboBoxEdit();
            this.teBCC = new DevExpress.XtraEditors.TextEdit();
            this.beFileForBody = new DevExpress.XtraEditors.ButtonEdit();
            this.btneFrom = new DevExpress.XtraEditors.ButtonEdit();
            this.btneTo = new DevExpress.XtraEditors.ButtonEdit();
            this.tlblUseFileForBody = new ToadLabel();
            this.tlblBCC = new ToadLabel();
            this.tlblIncludeLogging = new ToadLabel();
            this.tlblFrom = new ToadLabel();
            this.tlblTo = new ToadLabel();
            this.tlblCC = new ToadLabel();
            this.tlblSubject = new ToadLabel();
            this.tlblBody = new ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSubject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.meBody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeIncludeLogging.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teBCC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileForBody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneTo.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // teCC
            // 
            this.teCC.Location = new System.Drawing.Point(65, 63);
            this.teCC.Name = "teCC";
            this.teCC.Properties.EditValueChangedDelay = 1000;
            this.teCC.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.teCC.Size = new System.Drawing.Size(269, 20);
            this.teCC.TabIndex = 3;
            this.teCC.EditValueChanged += new System.EventHandler(this.teCC_EditValueChanged);
            this.teCC.Leave += new System.EventHandler(this.teCC_EditValueChanged);
            // 
            // teSubject
            // 
            this.teSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.teSubject.Location = new System.Drawing.Point(65, 92);
            this.teSubject.Name = "teSubject";
            this.teSubject.Properties.EditValueChangedDelay = 1000;
            this.teSubject.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.teSubject.Size = new System.Drawing.Size(399, 20);
            this.teSubject.TabIndex = 5;
            this.teSubject.EditValueChanged += new System.EventHandler(this.teSubject_EditValueChanged);
            this.teSubject.Leave += new System.EventHandler(this.teSubject_EditValueChanged);
            // 
            // meBody
            // 
            this.meBody.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.meBody.EditValue = "";
            this.meBody.Location = new System.Drawing.Point(65, 120);
            this.meBody.Name = "meBody";
            this.meBody.Properties.EditValueChangedDelay = 1000;
            this.meBody.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.meBody.Size = new System.Drawing.Size(399, 84);
            this.meBody.TabIndex = 6;
            this.meBody.EditValueChanged += new System.EventHandler(this.meBody_EditValueChanged);
            this.meBody.Leave += new System.EventHandler(this.meBody_EditValueChanged);
            // 
            // sbtnEmailServerSettings
            // 
            this.sbtnEmailServerSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbtnEmailServerSettings.Location = new System.Drawing.Point(523, 7);
            this.sbtnEmailServerSettings.Name = "sbtnEmailServerSettings";
            this.sbtnEmailServerSettings.Size = new System.Drawing.Size(125, 23);
            this.sbtnEmailServerSettings.TabIndex = 10;
            this.sbtnEmailServerSettings.Text = "Email Server Settings...";
            this.sbtnEmailServerSettings.Click += new System.EventHandler(this.sbtnEmailServerSettings_Click);
            // 
            // sbtnAttachments
            // 
            this.sbtnAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbtnAttachments.Location = new System.Drawing.Point(486, 91);
            this.sbtnAttachments.Name = "sbtnAttachments";
            this.sbtnAttachments.Size = new System.Drawing.Size(162, 23);
            this.sbtnAttachments.TabIndex = 7;
            this.sbtnAttachments.Text = "Add Attachments...";
            this.sbtnAttachments.Click += new System.EventHandler(this.sbtnAttachments_Click);
            // 
            // cbeIncludeLogging
            // 
            this.cbeIncludeLogging.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbeIncludeLogging.EditValue = "None";
            this.cbeIncludeLogging.Location = new System.Drawing.Point(572, 166);
            this.cbeIncludeLogging.Name = "cbeIncludeLogging";
            this.cbeIncludeLogging.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.cbeIncludeLogging.Properties.EditValueChangedDelay = 1000;
            this.cbeIncludeLogging.Properties.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.DisplayText;
            this.cbeIncludeLogging.Properties.Items.AddRange(new object[] {
            "None",
            "Messages",
            "Log"});
            this.cbeIncludeLogging.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbeIncludeLogging.Size = new System.Drawing.Size(76, 20);
            this.cbeIncludeLogging.TabIndex = 10;
            this.cbeIncludeLogging.SelectedIndexChanged += new System.EventHandler(this.cbeIncludeLogging_SelectedIndexChanged);
            // 
            // teBCC
            // 
            this.teBCC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.teBCC.Location = new System.Drawing.Point(390, 63);
            this.teBCC.Name = "teBCC";
            this.teBCC.Properties.EditValueChangedDelay = 1000;
            this.teBCC.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.teBCC.Size = new System.Drawing.Size(258, 20);
            this.teBCC.TabIndex = 4;
            this.teBCC.EditValueChanged += new System.EventHandler(this.teBCC_EditValueChanged);
            this.teBCC.Leave += new System.EventHandler(this.teBCC_EditValueChanged);
            // 
            // beFileForBody
            // 
            this.beFileForBody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.beFileForBody.Location = new System.Drawing.Point(486, 141);
            this.beFileForBody.Name = "beFileForBody";
            this.beFileForBody.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.beFileForBody.Properties.EditValueChangedDelay = 1000;
            this.beFileForBody.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.beFileForBody.Size = new System.Drawing.Size(162, 20);
            this.beFileForBody.TabIndex = 9;
            this.beFileForBody.ButtonClick += new ButtonPressedEventHandler(this.beFileForBody_ButtonClick);
            this.beFileForBody.EditValueChanged += new System.EventHandler(this.beFileForBody_EditValueChanged);
            this.beFileForBody.Leave += new System.EventHandler(this.beFileForBody_EditValueChanged);
            // 
            // btneFrom
            // 
            this.btneFrom.Location = new System.Drawing.Point(65, 11);
            this.btneFrom.Name = "btneFrom";
            this.btneFrom.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), fromButtonAppearance, "Get default sender's email address", null, null, true)});
            this.btneFrom.Properties.EditValueChangedDelay = 1000;
            this.btneFrom.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.btneFrom.Size = new System.Drawing.Size(269, 20);
            this.btneFrom.TabIndex = 1;
            this.btneFrom.ButtonClick += new ButtonPressedEventHandler(this.btneFrom_ButtonClick);
            this.btneFrom.EditValueChanged += new System.EventHandler(this.btneFrom_EditValueChanged);
            this.btneFrom.Leave += new System.EventHandler(this.btneFrom_EditValueChanged);
            // 
            // btneTo
            // 
            this.btneTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btneTo.Location = new System.Drawing.Point(65, 36);
            this.btneTo.Name = "btneTo";
            this.btneTo.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), toButtonAppearance, "Get default recipient email address", null, null, true)});
            this.btneTo.Properties.EditValueChangedDelay = 1000;
            this.btneTo.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.btneTo.Size = new System.Drawing.Size(583, 20);
            this.btneTo.TabIndex = 2;
            this.btneTo.ButtonClick += new ButtonPressedEventHandler(this.btneTo_ButtonClick);
            this.btneTo.EditValueChanged += new System.EventHandler(this.btneTo_EditValueChanged);
            this.btneTo.Leave += new System.EventHandler(this.btneTo_EditValueChanged);
            // 
            // tlblUseFileForBody
            // 
            this.tlblUseFileForBody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblUseFileForBody.AutoSize = true;
            this.tlblUseFileForBody.Location = new System.Drawing.Point(483, 123);
            this.tlblUseFileForBody.Name = "tlblUseFileForBody";
            this.tlblUseFileForBody.Size = new System.Drawing.Size(86, 13);
            this.tlblUseFileForBody.TabIndex = 84;
            this.tlblUseFileForBody.Text = "Use file for body:";
            this.tlblUseFileForBody.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblBCC
            // 
            this.tlblBCC.AutoSize = true;
            this.tlblBCC.Location = new System.Drawing.Point(353, 67);
            this.tlblBCC.Name = "tlblBCC";
            this.tlblBCC.Size = new System.Drawing.Size(31, 13);
            this.tlblBCC.TabIndex = 83;
            this.tlblBCC.Text = "BCC:";
            this.tlblBCC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblIncludeLogging
            // 
            this.tlblIncludeLogging.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblIncludeLogging.AutoSize = true;
            this.tlblIncludeLogging.Location = new System.Drawing.Point(483, 170);
            this.tlblIncludeLogging.Name = "tlblIncludeLogging";
            this.tlblIncludeLogging.Size = new System.Drawing.Size(82, 13);
            this.tlblIncludeLogging.TabIndex = 79;
            this.tlblIncludeLogging.Text = "Include logging:";
            this.tlblIncludeLogging.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblFrom
            // 
            this.tlblFrom.AutoSize = true;
            this.tlblFrom.Location = new System.Drawing.Point(12, 14);
            this.tlblFrom.Name = "tlblFrom";
            this.tlblFrom.Size = new System.Drawing.Size(33, 13);
            this.tlblFrom.TabIndex = 78;
            this.tlblFrom.Text = "From:";
            this.tlblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblTo
            // 
            this.tlblTo.AutoSize = true;
            this.tlblTo.Location = new System.Drawing.Point(12, 41);
            this.tlblTo.Name = "tlblTo";
            this.tlblTo.Size = new System.Drawing.Size(23, 13);
            this.tlblTo.TabIndex = 77;
            this.tlblTo.Text = "To:";
            this.tlblTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblCC
            // 
            this.tlblCC.AutoSize = true;
            this.tlblCC.Location = new System.Drawing.Point(12, 67);
            this.tlblCC.Name = "tlblCC";
            this.tlblCC.Size = new System.Drawing.Size(24, 13);
            this.tlblCC.TabIndex = 76;
            this.tlblCC.Text = "CC:";
            this.tlblCC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblSubject
            // 
            this.tlblSubject.AutoSize = true;
            this.tlblSubject.Location = new System.Drawing.Point(12, 96);
            this.tlblSubject.Name = "tlblSubject";
            this.tlblSubject.Size = new System.Drawing.Size(46, 13);
            this.tlblSubject.TabIndex = 74;
            this.tlblSubject.Text = "Subject:";
            this.tlblSubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblBody
            // 
            this.tlblBody.AutoSize = true;
            this.tlblBody.Location = new System.Drawing.Point(12, 122);
            this.tlblBody.Name = "tlblBody";
            this.tlblBody.Size = new System.Drawing.Size(34, 13);
            this.tlblBody.TabIndex = 73;
            this.tlblBody.Text = "Body:";
            this.tlblBody.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SendEmailEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.tlblUseFileForBody);
            this.Controls.Add(this.btneTo);
            this.Controls.Add(this.btneFrom);
            this.Controls.Add(this.beFileForBody);
            this.Controls.Add(this.teBCC);
            this.Controls.Add(this.tlblBCC);
            this.Controls.Add(this.cbeIncludeLogging);
            this.Controls.Add(this.tlblIncludeLogging);
            this.Controls.Add(this.sbtnEmailServerSettings);
            this.Controls.Add(this.sbtnAttachments);
            this.Controls.Add(this.meBody);
            this.Controls.Add(this.teSubject);
            this.Controls.Add(this.teCC);
            this.Controls.Add(this.tlblFrom);
            this.Controls.Add(this.tlblTo);
            this.Controls.Add(this.tlblCC);
            this.Controls.Add(this.tlblSubject);
            this.Controls.Add(this.tlblBody);
            this.Name = "SendEmailEntryControl";
            this.Size = new System.Drawing.Size(671, 215);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSubject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.meBody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeIncludeLogging.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teBCC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileForBody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneTo.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Load the values of the current activity in the user interface.
        /// </summary>
        public override void LoadActivityValues()
        {
            // The flag is raised before any editor is filled. Handlers that stay attached can then
            // tell loaded values apart from user edits.
            loading = true;
            // Each handler is detached around its assignment. Otherwise setting Text would raise a
            // change and call UpdateActivity for a value that came from the activity.
            btneTo.EditValueChanged -= btneTo_EditValueChanged;
            btneTo.Text = ((SendEmailActivity) CurrentActivity).To;
            btneTo.EditValueChanged += btneTo_EditValueChanged;

            btneFrom.EditValueChanged -= btneFrom_EditValueChanged;
            btneFrom.Text = ((SendEmailActivity) CurrentActivity).From;
            btneFrom.EditValueChanged += btneFrom_EditValueChanged;

            teCC.EditValueChanged -= teCC_EditValueChanged;
            teCC.Text = ((SendEmailActivity) CurrentActivity).Cc;
            teCC.EditValueChanged += teCC_EditValueChanged;

            teBCC.EditValueChanged -= teBCC_EditValueChanged;
            teBCC.Text = ((SendEmailActivity) CurrentActivity).Bcc;
            teBCC.EditValueChanged += teBCC_EditValueChanged;

            teSubject.EditValueChanged -= teSubject_EditValueChanged;
            teSubject.Text = ((SendEmailActivity) CurrentActivity).Subject;
            teSubject.EditValueChanged += teSubject_EditValueChanged;

            beFileForBody.EditValueChanged -= beFileForBody_EditValueChanged;
            // The tooltip shows the same path, so a long path that does not fit in the box can
            // still be read.
            beFileForBody.Text = beFileForBody.ToolTip =
                                             ((SendEmailActivity) CurrentActivity).BodyFileName;
            beFileForBody.EditValueChanged += beFileForBody_EditValueChanged;

            // A body file takes precedence over inline text. When a path is set, the memo is
            // emptied and disabled instead of showing the stored Body.
            if (String.IsNullOrEmpty(beFileForBody.Text.Trim()))
            {
                meBody.Enabled = true;
                meBody.EditValueChanged -= meBody_EditValueChanged;
                meBody.Text = ((SendEmailActivity) CurrentActivity).Body;
                meBody.EditValueChanged += meBody_EditValueChanged;
            } else
            {
                meBody.Text = string.Empty;
                meBody.Enabled = false;
            }

            cbeIncludeLogging.SelectedIndexChanged -= cbeIncludeLogging_SelectedIndexChanged;
            // The activity's enum value is used directly as the combo index. For example, a stored
            // value of 2 selects the third item.
            cbeIncludeLogging.SelectedIndex = (int) ((SendEmailActivity) CurrentActivity).IncludeMessages;
            cbeIncludeLogging.SelectedIndexChanged += cbeIncludeLogging_SelectedIndexChanged;

            loading = false;
        }

        /// <summary>
        /// Fills From with the current MAPI user's SMTP address. Assigning Text raises the buffered
        /// change event, which stores the address. Both failure paths show a warning and leave the
        /// field unchanged.
        /// </summary>
        private void btneFrom_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (!MapiUtils.IsMapiInstalled())
            {
                ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning,
                                      Global.ApplicationTitle,
                                      Global.GetString(GetType(), "MAPI is not installed.\nRequest for email address cannot be accomplished"));
                    
                return;
            }

            try
            {
                btneFrom.Text = MapiUtils.GetCurrentUserSMTPAddress();
            } catch (Exception ex)
            {
                ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning,
                                      Global.ApplicationTitle,
                                      Global.GetString(GetType(), ex.Message + "\nRequest for email address cannot be accomplished"));
            }
        }

        private void btneFrom_EditValueChanged(object sender, EventArgs e)
        {
            string temp = btneFrom.Text.Trim();
            if (!((SendEmailActivity) CurrentActivity).From.Trim().Equals(temp))
            {
                UpdateActivity(GetPropertyDescriptor("From"), temp);
            }
        }

        /// <summary>
        /// Uses the same MAPI lookup as From, so the default recipient is the current user's own
        /// address.
        /// </summary>
        private void btneTo_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (!MapiUtils.IsMapiInstalled())
            {
                ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning,
                                      Global.ApplicationTitle,
                                      Global.GetString(GetType(), "MAPI is not installed.\nRequest for email address cannot be accomplished"));

                return;
            }

            try
            {
                btneTo.Text = MapiUtils.GetCurrentUserSMTPAddress();
            } catch (Exception ex)
            {
                ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning,
                                      Global.ApplicationTitle,
                                      Global.GetString(GetType(), ex.Message + "\nRequest for email address cannot be accomplished"));
            }
        }

        private void btneTo_EditValueChanged(object sender, EventArgs e)
        {
            // Only the trimmed text is stored. Leading and trailing spaces typed in the box never
            // reach the activity.
            string temp = btneTo.Text.Trim();
            if (!((SendEmailActivity) CurrentActivity).To.Trim().Equals(temp))
            {
                UpdateActivity(GetPropertyDescriptor("To"), temp);
            }
        }

        private void teCC_EditValueChanged(object sender, EventArgs e)
        {
            string temp = teCC.Text.Trim();
            if (!((SendEmailActivity) CurrentActivity).Cc.Trim().Equals(temp))
            {
                UpdateActivity(GetPropertyDescriptor("Cc"), temp);
            }
        }

        private void teBCC_EditValueChanged(object sender, EventArgs e)
        {
            string temp = teBCC.Text.Trim();
            if (!((SendEmailActivity) CurrentActivity).Bcc.Trim().Equals(temp))
            {
                UpdateActivity(GetPropertyDescriptor("Bcc"), temp);
            }
        }

        /// <summary>
        /// Only the stored subject is trimmed for the comparison; the editor text is compared and
        /// stored as typed. For example, typing "Hi " gives "Hi" ≠ "Hi ", so "Hi " is written on
        /// every change event.
        /// </summary>
        private void teSubject_EditValueChanged(object sender, EventArgs e)
        {
            string temp = teSubject.Text;
            if (!((SendEmailActivity) CurrentActivity).Subject.Trim().Equals(temp))
            {
                UpdateActivity(GetPropertyDescriptor("Subject"), temp);
            }
        }

        /// <summary>
        /// Uses the same comparison as the subject: the stored body is trimmed and the memo text is
        /// taken as is.
        /// </summary>
        private void meBody_EditValueChanged(object sender, EventArgs e)
        {
            string temp = meBody.Text;
            if (!((SendEmailActivity) CurrentActivity).Body.Trim().Equals(temp))
            {
                UpdateActivity(GetPropertyDescriptor("Body"), temp);
            }
        }

        /// <summary>
        /// The dialog receives the activity so it can show the current attachments. On OK the whole
        /// collection is replaced. The parameterless UpdateActivity then signals the change,
        /// because no single property descriptor is involved.
        /// </summary>
        private void sbtnAttachments_Click(object sender, EventArgs e)
        {
            AutomationFileCollectionForm dlg = new AutomationFileCollectionForm();
            dlg.FileControl.Activity = (SendEmailActivity) CurrentActivity;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ((SendEmailActivity) CurrentActivity).Attachments = dlg.FileControl.EmailAttachments;
                UpdateActivity();
            }
        }

        /// <summary>
        /// Opens the file picker for the BodyFileName property, starting from the current text.
        /// Text is assigned only when the path differs, so the change handler runs and stores the
        /// file only for a new choice.
        /// </summary>
        private void beFileForBody_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            string fileName = SelectFileEditor.GetFile(CurrentActivity, GetPropertyDescriptor("BodyFileName"),
                                                       beFileForBody.Text);
            if (!beFileForBody.Text.Equals(fileName))
            {
                beFileForBody.Text = beFileForBody.ToolTip = fileName;
            }
        }

        /// <summary>
        /// Outside of loading, UpdateTextEditControl checks the editor against the stored
        /// BodyFileName, and the path is stored only when it reports a difference. The memo is then
        /// switched on or off according to whether a path is present.
        /// </summary>
        private void beFileForBody_EditValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                if (UpdateTextEditControl(beFileForBody,
                                          ((SendEmailActivity) CurrentActivity).BodyFileName))
                {
                    UpdateActivity(GetPropertyDescriptor("BodyFileName"), beFileForBody.Text);
                }
            }

            // An empty or whitespace-only path turns inline body editing back on. The Body stored
            // in the activity is left as it is.
            if (String.IsNullOrEmpty(beFileForBody.Text.Trim()))
            {
                meBody.Enabled = true;
                return;
            }

            // With a body file set, the inline Body is blanked in the activity, so the file and
            // inline text are not both kept.
            UpdateActivity(GetPropertyDescriptor("Body"), String.Empty);
            meBody.Enabled = false;
        }

        private void cbeIncludeLogging_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the write while values are loading, because SelectedIndex is set during load.
            if (loading)
            {
                return;
            }
            UpdateActivity(GetPropertyDescriptor("IncludeMessages"), (Emailinclude) cbeIncludeLogging.SelectedIndex);
        }

        /// <summary>
        /// Seeds the dialog from the activity's server, port and authentication. On OK, the server,
        /// port and authentication method are copied back.
        /// </summary>
        private void sbtnEmailServerSettings_Click(object sender, EventArgs e)
        {
            EmailServerSettingsForm dlg = new EmailServerSettingsForm();
            dlg.Server = ((SendEmailActivity) CurrentActivity).SmtpServer;
            dlg.Port = ((SendEmailActivity) CurrentActivity).SmtpPort;
            dlg.ServerAuthentication = ((SendEmailActivity) CurrentActivity).Authentication;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ((SendEmailActivity) CurrentActivity).SmtpServer = dlg.Server;
                ((SendEmailActivity) CurrentActivity).SmtpPort = dlg.Port;
                ((SendEmailActivity) CurrentActivity).Authentication.AuthenticationMethod = dlg.ServerAuthentication.AuthenticationMethod;

                // The user name and password are overwritten only when the dialog says
                // authentication is needed. Otherwise the stored credentials are kept.
                if (dlg.AuthenticationNeeded)
                {
                    ((SendEmailActivity) CurrentActivity).Authentication.UserName = dlg.UserName;
                    ((SendEmailActivity) CurrentActivity).Authentication.Password = dlg.Password;
                }

                UpdateActivity();
            }
        }

        /// <summary>
        /// Collects error texts by number: 100 goes to the server settings button, 200 to From, 300
        /// to To, 400 to Subject and 500 to Body. Errors with any other number are not shown.
        /// SetControlErrors is called for all five controls even when a list is empty, so each
        /// control gets its current set on every call.
        /// </summary>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> errorsStatementType = new List<string>();
            List<string> errorsSendStatus = new List<string>();
            List<string> errorsReceiveStatus = new List<string>();
            List<string> errorsCompletedFlagName = new List<string>();
            List<string> errorsCompletedFlagValue = new List<string>();

            foreach (ValidationError ve in errors)
            {
                switch (ve.ErrorNumber)
                {
                    case 100:
                        errorsStatementType.Add(ve.ErrorText);
                        break;
                    case 200:
                        errorsSendStatus.Add(ve.ErrorText);
                        break;
                    case 300:
                        errorsReceiveStatus.Add(ve.ErrorText);
                        break;
                    case 400:
                        errorsCompletedFlagName.Add(ve.ErrorText);
                        break;
                    case 500:
                        errorsCompletedFlagValue.Add(ve.ErrorText);
                        break;
                }
            }

            SetControlErrors(errorsStatementType, sbtnEmailServerSettings);
            SetControlErrors(errorsSendStatus, btneFrom);
            SetControlErrors(errorsReceiveStatus, btneTo);
            SetControlErrors(errorsCompletedFlagName, teSubject);
            SetControlErrors(errorsCompletedFlagValue, meBody);
        }
    }
}
