/*
 * Edits an FTP workflow activity in a designer panel: which saved connection to use, its transfer
 * operations, and an optional "transfer only if" condition on a local or remote directory or file.
 * LoadActivityValues copies activity properties into the editors, detaching change handlers while
 * it does so. The user-driven handlers write each change back through UpdateActivity with a
 * property descriptor. The condition combo's index and the FtpCondition value differ by one: index
 * i is stored as (FtpCondition)(i + 1) and loaded back as value minus one. Two editors share one
 * position, and only the one that fits the chosen condition is visible.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Collections.Generic;

using Quest.Toad.Automation;
using Quest.Toad.Controls;
using Quest.Toad.FTP;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public class FtpEntryControl : BaseEntryControl
    {
        private System.ComponentModel.IContainer components = null;
        private ToadLabel tlblSelectFtpServer;
        private SimpleButton btnDefineOperations;
        private ButtonEdit beSelectFtpServer;
        private CheckEdit chkTransferOnly;
        private ComboBoxEdit cbeObjectType;
        /// <summary>
        /// beObject and teObject share the same location. SetObjectVisibility shows beObject for
        /// the two directory conditions, which have a browse button, and teObject for the two file
        /// conditions, which take typed wildcard text.
        /// </summary>
        private ButtonEdit beObject;
        private TextEdit teObject;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnDefineOperations = new DevExpress.XtraEditors.SimpleButton();
            this.beSelectFtpServer = new DevExpress.XtraEditors.ButtonEdit();
            this.chkTransferOnly = new DevExpress.XtraEditors.CheckEdit();
            this.cbeObjectType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.beObject = new DevExpress.XtraEditors.ButtonEdit();
            this.teObject = new DevExpress.XtraEditors.TextEdit();
            this.tlblSelectFtpServer = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beSelectFtpServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTransferOnly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeObjectType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beObject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teObject.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDefineOperations
            // 
            this.btnDefineOperations.Enabled = false;
            this.btnDefineOperations.Location = new System.Drawing.Point(360, 25);
            this.btnDefineOperations.Name = "btnDefineOperations";
            this.btnDefineOperations.Size = new System.Drawing.Size(117, 23);
            this.btnDefineOperations.TabIndex = 2;
            this.btnDefineOperations.Text = "Define Operations...";
            this.btnDefineOperations.Click += new System.EventHandler(this.btnDefineOperations_Click);
            // 
            // beSelectFtpServer
            // 
            this.beSelectFtpServer.Location = new System.Drawing.Point(13, 26);
            this.beSelectFtpServer.Name = "beSelectFtpServer";
            this.beSelectFtpServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select an FTP connection", null, null, true)});
            this.beSelectFtpServer.Properties.EditValueChangedDelay = 1000;
            this.beSelectFtpServer.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beSelectFtpServer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.beSelectFtpServer.Size = new System.Drawing.Size(329, 20);
            this.beSelectFtpServer.TabIndex = 1;
            this.beSelectFtpServer.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beSelectFtpServer_ButtonClick);
            // 
            // chkTransferOnly
            // 
            this.chkTransferOnly.Location = new System.Drawing.Point(11, 64);
            this.chkTransferOnly.Name = "chkTransferOnly";
            this.chkTransferOnly.Properties.AutoWidth = true;
            this.chkTransferOnly.Properties.Caption = "Transfer ONLY if";
            this.chkTransferOnly.Size = new System.Drawing.Size(102, 19);
            this.chkTransferOnly.TabIndex = 3;
            this.chkTransferOnly.CheckedChanged += new System.EventHandler(this.chkTransferOnly_CheckedChanged);
            // 
            // cbeObjectType
            // 
            this.cbeObjectType.Enabled = false;
            this.cbeObjectType.Location = new System.Drawing.Point(119, 63);
            this.cbeObjectType.Name = "cbeObjectType";
            this.cbeObjectType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbeObjectType.Properties.Items.AddRange(new object[] {
            "local directory exists",
            "local file exists",
            "remote directory exists",
            "remote file exists"});
            this.cbeObjectType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbeObjectType.Size = new System.Drawing.Size(138, 20);
            this.cbeObjectType.TabIndex = 4;
            this.cbeObjectType.EnabledChanged += new System.EventHandler(this.cbeObjectType_EnabledChanged);
            this.cbeObjectType.SelectedIndexChanged += new System.EventHandler(this.cbeObjectType_SelectedIndexChanged);
            // 
            // beObject
            // 
            this.beObject.Location = new System.Drawing.Point(263, 63);
            this.beObject.Name = "beObject";
            this.beObject.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beObject.Properties.EditValueChangedDelay = 1000;
            this.beObject.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beObject.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.beObject.Size = new System.Drawing.Size(214, 20);
            this.beObject.TabIndex = 5;
            this.beObject.Visible = false;
            this.beObject.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beObject_ButtonClick);
            this.beObject.EditValueChanged += new System.EventHandler(this.beObject_EditValueChanged);
            this.beObject.Leave += new System.EventHandler(this.beObject_EditValueChanged);
            // 
            // teObject
            // 
            this.teObject.Location = new System.Drawing.Point(263, 63);
            this.teObject.Name = "teObject";
            this.teObject.Properties.EditValueChangedDelay = 1000;
            this.teObject.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teObject.Size = new System.Drawing.Size(214, 20);
            this.teObject.TabIndex = 6;
            this.teObject.Visible = false;
            this.teObject.EditValueChanged += new System.EventHandler(this.teObject_EditValueChanged);
            this.teObject.Leave += new System.EventHandler(this.teObject_EditValueChanged);
            // 
            // tlblSelectFtpServer
            // 
            this.tlblSelectFtpServer.AutoSize = true;
            this.tlblSelectFtpServer.Location = new System.Drawing.Point(10, 10);
            this.tlblSelectFtpServer.Name = "tlblSelectFtpServer";
            this.tlblSelectFtpServer.Size = new System.Drawing.Size(131, 13);
            this.tlblSelectFtpServer.TabIndex = 72;
            this.tlblSelectFtpServer.Text = "Select an FTP connection";
            this.tlblSelectFtpServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FtpEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbeObjectType);
            this.Controls.Add(this.chkTransferOnly);
            this.Controls.Add(this.beSelectFtpServer);
            this.Controls.Add(this.btnDefineOperations);
            this.Controls.Add(this.tlblSelectFtpServer);
            this.Controls.Add(this.beObject);
            this.Controls.Add(this.teObject);
            this.Name = "FtpEntryControl";
            this.Size = new System.Drawing.Size(501, 108);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beSelectFtpServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTransferOnly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeObjectType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beObject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teObject.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FtpEntryControl()
        {
            InitializeComponent();
            this.beSelectFtpServer.Focus();
        }

        /// <summary>
        /// Fills the editors from the activity. The Define Operations button is enabled only when a
        /// connection name is set.
        /// </summary>
        public override void LoadActivityValues()
        {
            beSelectFtpServer.Text = ((FtpActivity)CurrentActivity).FtpConnection;
            btnDefineOperations.Enabled = !string.IsNullOrEmpty(beSelectFtpServer.Text);

            // Handlers are detached around these assignments so that loading values does not write
            // them back through UpdateActivity. Reattaching the combo handler also keeps
            // SelectedIndexChanged from running ResetObjects, which would clear all four condition
            // values on the activity.
            chkTransferOnly.CheckedChanged -= new System.EventHandler(this.chkTransferOnly_CheckedChanged);
            chkTransferOnly.Checked = ((FtpActivity)CurrentActivity).Condition != FtpCondition.None;
            chkTransferOnly.CheckedChanged += new System.EventHandler(this.chkTransferOnly_CheckedChanged);

            cbeObjectType.SelectedIndexChanged -= new System.EventHandler(this.cbeObjectType_SelectedIndexChanged);
            cbeObjectType.SelectedIndex = (int)((FtpActivity)CurrentActivity).Condition - 1;
            cbeObjectType.SelectedIndexChanged += new System.EventHandler(this.cbeObjectType_SelectedIndexChanged);
            // If this changes Enabled, cbeObjectType_EnabledChanged hides both object editors and,
            // when enabled, shows the one for the current selection.
            cbeObjectType.Enabled = chkTransferOnly.Checked;

            // Only the editor used by the current condition is filled. Directory conditions go to
            // beObject and wildcard conditions go to teObject, matching SetObjectVisibility.
            switch (((FtpActivity)CurrentActivity).Condition)
            {
                case FtpCondition.LocalDirectoryExists:
                    beObject.EditValueChanged -= new System.EventHandler(this.beObject_EditValueChanged);
                    beObject.Text = ((FtpActivity)CurrentActivity).ConditionLocalDirectory;
                    beObject.EditValueChanged += new System.EventHandler(this.beObject_EditValueChanged);
                    break;

                case FtpCondition.LocalFileExists:
                    teObject.EditValueChanged -= new System.EventHandler(this.teObject_EditValueChanged);
                    teObject.Text = ((FtpActivity)CurrentActivity).ConditionLocalWildcard;
                    teObject.EditValueChanged += new System.EventHandler(this.teObject_EditValueChanged);
                    break;

                case FtpCondition.RemoteDirectoryExists:
                    beObject.EditValueChanged -= new System.EventHandler(this.beObject_EditValueChanged);
                    beObject.Text = ((FtpActivity)CurrentActivity).ConditionRemoteDirectory;
                    beObject.EditValueChanged += new System.EventHandler(this.beObject_EditValueChanged);
                    break;

                case FtpCondition.RemoteFileExists:
                    teObject.EditValueChanged -= new System.EventHandler(this.teObject_EditValueChanged);
                    teObject.Text = ((FtpActivity)CurrentActivity).ConditionRemoteWildcard;
                    teObject.EditValueChanged += new System.EventHandler(this.teObject_EditValueChanged);
                    break;
            }

            btnDefineOperations.Enabled = !string.IsNullOrEmpty(beSelectFtpServer.Text);
        }

        /// <summary>
        /// Opens the connection picker and then decides by the focused node, not by the dialog
        /// result. A node carrying a Tag sets the connection name from its first column and the XML
        /// data from the Tag. Anything else clears both properties.
        /// </summary>
        private void beSelectFtpServer_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FtpConnectionForm formFtpConnection = new FtpConnectionForm();
            formFtpConnection.ShowDialog();

            if (formFtpConnection.FocusedNode != null && formFtpConnection.FocusedNode.Tag != null)
            {
                // Any open connection under the previous name is closed before the name changes,
                // including when the same connection is picked again.
                if (!string.IsNullOrEmpty(beSelectFtpServer.Text) && FTPHub.IsConnected(beSelectFtpServer.Text))
                {
                    FTPHub.CloseConnection(beSelectFtpServer.Text);
                }

                beSelectFtpServer.Text = formFtpConnection.FocusedNode.GetDisplayText(0);

                // Each property is written only when it differs, so reselecting an unchanged
                // connection records no change.
                if (((FtpActivity)CurrentActivity).FtpConnection != beSelectFtpServer.Text)
                {
                    UpdateActivity(GetPropertyDescriptor("FtpConnection"), beSelectFtpServer.Text);
                }

                if (((FtpActivity)CurrentActivity).FtpXmlData != formFtpConnection.FocusedNode.Tag.ToString())
                {
                    UpdateActivity(GetPropertyDescriptor("FtpXmlData"), formFtpConnection.FocusedNode.Tag.ToString());
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(beSelectFtpServer.Text) && FTPHub.IsConnected(beSelectFtpServer.Text))
                {
                    FTPHub.CloseConnection(beSelectFtpServer.Text);
                }

                // Both properties are set to the same empty string, which clears the stored
                // connection XML along with the name.
                beSelectFtpServer.Text = string.Empty;
                UpdateActivity(GetPropertyDescriptor("FtpConnection"), beSelectFtpServer.Text);
                UpdateActivity(GetPropertyDescriptor("FtpXmlData"), beSelectFtpServer.Text);
            }
        }

        /// <summary>
        /// The operations form gets the activity's loaded settings, its current options and the
        /// activity itself. The options are written back only when the form closes with OK;
        /// cancelling leaves the activity unchanged.
        /// </summary>
        private void btnDefineOperations_Click(object sender, EventArgs e)
        {
            FtpActivity myActivity = (FtpActivity)CurrentActivity;

            FtpOperationForm formFtpOperations = new FtpOperationForm();

            formFtpOperations.LoadFTPSettings(((FtpActivity)CurrentActivity).LoadSettings());
            formFtpOperations.Options = myActivity.FtpOperationOptions;
            formFtpOperations.CurrentActivity = myActivity;
            formFtpOperations.CheckRemoteDirectory();// sehen ob es Remote-Verzeichnis gibt

            if (formFtpOperations.ShowDialog().Equals(DialogResult.OK))
            {
                UpdateActivity(GetPropertyDescriptor("FtpOperationOptions"), formFtpOperations.Options);
            }
        }

        /// <summary>
        /// Checking the box only enables the combo, and Condition changes when an item is then
        /// chosen. Unchecking clears the selection and sets Condition to None. That write comes
        /// last, so it wins over anything the index handler stored while the selection was cleared.
        /// </summary>
        private void chkTransferOnly_CheckedChanged(object sender, EventArgs e)
        {
            cbeObjectType.Enabled = chkTransferOnly.Checked;

            if (!chkTransferOnly.Checked)
            {
                cbeObjectType.SelectedIndex = -1;
                UpdateActivity(GetPropertyDescriptor("Condition"), FtpCondition.None);
            }
        }

        /// <summary>
        /// A new condition type shows the matching editor, clears every condition value, and stores
        /// the type. For example, choosing "remote directory exists" (index 2) stores
        /// (FtpCondition)3, which LoadActivityValues turns back into index 2.
        /// </summary>
        private void cbeObjectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetObjectVisibility();
            ResetObjects();
            UpdateActivity(GetPropertyDescriptor("Condition"), (FtpCondition)(cbeObjectType.SelectedIndex + 1));
        }

        /// <summary>
        /// Both editors are hidden first, so a disabled combo leaves neither visible.
        /// </summary>
        private void cbeObjectType_EnabledChanged(object sender, EventArgs e)
        {
            beObject.Visible = teObject.Visible = false;

            if (cbeObjectType.Enabled == true)
            {
                SetObjectVisibility();
            }
        }

        /// <summary>
        /// The cases follow the combo item order. Only the directory cases open a browser, because
        /// the file cases use teObject and beObject is hidden for them.
        /// </summary>
        private void beObject_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            switch (cbeObjectType.SelectedIndex)
            {
                case 0: // local directory exists
                    using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                    {
                        folderBrowserDialog.Description = Global.GetString(typeof(SelectFolderEditor), "Select a Folder");
                        folderBrowserDialog.SelectedPath = AutomationSettings.Instance.LastFileOpenPath;
                        folderBrowserDialog.ShowNewFolderButton = true;

                        if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // A path that ToadFile.GenerateRelativePath cannot make relative comes
                            // back empty, and the absolute path is used instead. Setting Text
                            // raises the buffered EditValueChanged, which stores the value in
                            // ConditionLocalDirectory.
                            beObject.Text = UI.ToadFile.GenerateRelativePath(folderBrowserDialog.SelectedPath);

                            if (string.IsNullOrEmpty(beObject.Text)) // not situable to ToadProjectFolder
                            {
                                beObject.Text = folderBrowserDialog.SelectedPath;
                            }

                            AutomationSettings.Instance.LastFileOpenPath = folderBrowserDialog.SelectedPath;
                        }
                    }
                    break;

                case 1: // local file exists
                    break;

                case 2: // remote directory exists
                    string myMessage;

                    // Browsing a remote directory needs stored connection XML. Without it, a
                    // warning is shown and the field is cleared.
                    if (string.IsNullOrEmpty(((FtpActivity)CurrentActivity).FtpXmlData))
                    {
                        myMessage = Global.GetString(this.GetType(), "An FTP connection must be set in order to access this property.");
                        ConfirmationForm.Show(Confirmations.OK, ConfirmationButtons.OKButton, SystemIcons.Exclamation, Global.ApplicationTitle, myMessage);
                        beObject.Text = string.Empty;
                        return;
                    }

                    // The remote browser opens on the activity's UploadDirectory, using the
                    // settings loaded from the connection data.
                    FtpRemoteDirBrowser formFtpRemoteDir = new FtpRemoteDirBrowser(((FtpActivity)CurrentActivity).LoadSettings(), ((FtpActivity)CurrentActivity).UploadDirectory);
                    if (formFtpRemoteDir.ShowDialog() == DialogResult.OK)
                    {
                        beObject.Text = formFtpRemoteDir.RemoteDir;
                    }
                    break;

                case 3: // remote file exists
                    break;
            }
        }

        /// <summary>
        /// Runs on buffered value changes, with a 1000 ms delay, and on Leave. The text is trimmed,
        /// and the selected index picks the property: 0 writes ConditionLocalDirectory and 2 writes
        /// ConditionRemoteDirectory. The property is written only when it differs from the stored
        /// value, also compared trimmed. Other indexes write nothing.
        /// </summary>
        private void beObject_EditValueChanged(object sender, EventArgs e)
        {
            string text = beObject.Text.Trim();

            if (cbeObjectType.SelectedIndex == 0 && !((FtpActivity)CurrentActivity).ConditionLocalDirectory.Trim().Equals(text))
            {
                UpdateActivity(GetPropertyDescriptor("ConditionLocalDirectory"), text);
                return;
            }

            if (cbeObjectType.SelectedIndex == 2 && !((FtpActivity)CurrentActivity).ConditionRemoteDirectory.Trim().Equals(text))
            {
                UpdateActivity(GetPropertyDescriptor("ConditionRemoteDirectory"), text);
            }
        }

        /// <summary>
        /// Same pattern as beObject_EditValueChanged for wildcard text. Index 1 writes
        /// ConditionLocalWildcard and index 3 writes ConditionRemoteWildcard.
        /// </summary>
        private void teObject_EditValueChanged(object sender, EventArgs e)
        {
            string text = teObject.Text.Trim();

            if (cbeObjectType.SelectedIndex == 1 && !((FtpActivity)CurrentActivity).ConditionLocalWildcard.Trim().Equals(text))
            {
                UpdateActivity(GetPropertyDescriptor("ConditionLocalWildcard"), text);
                return;
            }

            if (cbeObjectType.SelectedIndex == 3 && !((FtpActivity)CurrentActivity).ConditionRemoteWildcard.Trim().Equals(text))
            {
                UpdateActivity(GetPropertyDescriptor("ConditionRemoteWildcard"), text);
            }
        }

        /// <summary>
        /// Index -1 matches no case, so visibility is left as it was.
        /// </summary>
        private void SetObjectVisibility()
        {
            switch (cbeObjectType.SelectedIndex)
            {
                case 0: // local directory exists
                case 2: // remote directory exists
                    beObject.Visible = true;
                    teObject.Visible = false;
                    break;

                case 1: // local file exists
                case 3: // remote file exists
                    beObject.Visible = false;
                    teObject.Visible = true;
                    break;
            }
        }

        private void ResetObjects()
        {
            // Clears the text boxes and all four condition properties on the activity itself,
            // without UpdateActivity, so these resets are not recorded as designer changes.
            beObject.Text = teObject.Text = ((FtpActivity)CurrentActivity).ConditionLocalDirectory = ((FtpActivity)CurrentActivity).ConditionLocalWildcard = ((FtpActivity)CurrentActivity).ConditionRemoteDirectory = ((FtpActivity)CurrentActivity).ConditionRemoteWildcard = string.Empty;
        }

        /// <summary>
        /// Sorts validation errors by number: 100 goes to the connection editor and 200 goes to the
        /// Define Operations button. Any other number is ignored.
        /// </summary>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> focusedAreaErrors = new List<string>();
            List<string> ldropDownCheckBoxesErrors = new List<string>();

            foreach (ValidationError error in errors)
            {
                switch (error.ErrorNumber)
                {
                    case 100: // Focus on FtpConnectio Edit
                        focusedAreaErrors.Add(error.ErrorText);
                        break;

                    case 200:
                        ldropDownCheckBoxesErrors.Add(error.ErrorText);
                        break;
                }
            }

            SetControlErrors(focusedAreaErrors, beSelectFtpServer);

            btnDefineOperations.Enabled = !string.IsNullOrEmpty(beSelectFtpServer.Text);
            // Errors numbered 200 are passed to the button only while a connection is set and the
            // button is therefore enabled.
            if (btnDefineOperations.Enabled)
            {
                SetControlErrors(ldropDownCheckBoxesErrors, btnDefineOperations);
            }
        }
    }
}
