/*
 * Entry panel for a RunAutomationScriptActivity, with a file picker for the automation script and
 * a text box for the return-code variable. LoadActivityValues copies the activity's values into
 * the editors while their change handlers are detached. Each editor's buffered change, and its
 * Leave event, pushes edits back to the activity through UpdateActivity, using that property's
 * descriptor. UpdateValidationErrors routes validator errors to the matching editor by error
 * number. CurrentActivity must be a RunAutomationScriptActivity; otherwise the as-casts give null
 * and the handlers throw.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Activities;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public class RunAutomationScriptEntryControl : BaseEntryControl
    {
        private System.ComponentModel.IContainer components;
        private ButtonEdit beAutomationScript;
        private ToadLabel lblAutomationScript;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.beAutomationScript = new DevExpress.XtraEditors.ButtonEdit();
            this.lblAutomationScript = new ToadLabel();
            this.tlblReturnCodeVarNameLabel = new Quest.Toad.Controls.ToadLabel();
            this.teReturnCodeVar = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beAutomationScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teReturnCodeVar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // beAutomationScript
            // 
            this.beAutomationScript.AllowDrop = true;
            this.beAutomationScript.Location = new System.Drawing.Point(144, 17);
            this.beAutomationScript.Name = "beAutomationScript";
            this.beAutomationScript.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Please specify the program path", null, null, true)});
            this.beAutomationScript.Properties.EditValueChangedDelay = 1000;
            this.beAutomationScript.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beAutomationScript.Size = new System.Drawing.Size(317, 20);
            this.beAutomationScript.TabIndex = 1;
            this.beAutomationScript.ToolTipController = this.toolTipController;
            this.beAutomationScript.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beAutomationScript_ButtonClick);
            this.beAutomationScript.EditValueChanged += new System.EventHandler(this.beAutomationScript_EditValueChanged);
            this.beAutomationScript.Leave += new System.EventHandler(this.beAutomationScript_EditValueChanged);
            // 
            // lblAutomationScript
            // 
            this.lblAutomationScript.AutoSize = true;
            this.lblAutomationScript.Location = new System.Drawing.Point(18, 21);
            this.lblAutomationScript.Name = "lblAutomationScript";
            this.lblAutomationScript.Size = new System.Drawing.Size(91, 13);
            this.lblAutomationScript.TabIndex = 58;
            this.lblAutomationScript.Text = "Automation script:";
            this.lblAutomationScript.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblReturnCodeVarNameLabel
            // 
            this.tlblReturnCodeVarNameLabel.AutoSize = true;
            this.tlblReturnCodeVarNameLabel.Location = new System.Drawing.Point(18, 51);
            this.tlblReturnCodeVarNameLabel.Name = "tlblReturnCodeVarNameLabel";
            this.tlblReturnCodeVarNameLabel.Size = new System.Drawing.Size(109, 13);
            this.tlblReturnCodeVarNameLabel.TabIndex = 60;
            this.tlblReturnCodeVarNameLabel.Text = "Return code variable:";
            this.tlblReturnCodeVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // teReturnCodeVar
            // 
            this.teReturnCodeVar.Location = new System.Drawing.Point(144, 47);
            this.teReturnCodeVar.Name = "teReturnCodeVar";
            this.teReturnCodeVar.Properties.EditValueChangedDelay = 1000;
            this.teReturnCodeVar.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teReturnCodeVar.Size = new System.Drawing.Size(317, 20);
            this.teReturnCodeVar.TabIndex = 2;
            this.teReturnCodeVar.EditValueChanged += new System.EventHandler(this.teReturnCodeVar_EditValueChanged);
            this.teReturnCodeVar.Leave += new System.EventHandler(this.teReturnCodeVar_EditValueChanged);
            // 
            // RunAutomationScriptEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.teReturnCodeVar);
            this.Controls.Add(this.tlblReturnCodeVarNameLabel);
            this.Controls.Add(this.beAutomationScript);
            this.Controls.Add(this.lblAutomationScript);
            this.Name = "RunAutomationScriptEntryControl";
            this.Size = new System.Drawing.Size(490, 82);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beAutomationScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teReturnCodeVar.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ToadLabel tlblReturnCodeVarNameLabel;
        private TextEdit teReturnCodeVar;
        #endregion
        #region Constructor

        public RunAutomationScriptEntryControl()
        {
            InitializeComponent();

            this.beAutomationScript.Focus();
        }

        #endregion

        #region Public Overrides

        /// <summary>
        /// Handlers are removed before Text is set and re-added afterwards. This keeps loading from
        /// being treated as a user edit and written straight back to the activity.
        /// </summary>
        public override void LoadActivityValues()
        {
            this.beAutomationScript.EditValueChanged -= new System.EventHandler(this.beAutomationScript_EditValueChanged);
            // The chained assignment also puts the full path in the tooltip, so long paths stay
            // readable.
            this.beAutomationScript.Text = this.beAutomationScript.ToolTip = (CurrentActivity as RunAutomationScriptActivity).AutomationScript;
            this.beAutomationScript.EditValueChanged += new System.EventHandler(this.beAutomationScript_EditValueChanged);

            this.teReturnCodeVar.EditValueChanged -= new System.EventHandler(this.teReturnCodeVar_EditValueChanged);
            this.teReturnCodeVar.Text = (CurrentActivity as RunAutomationScriptActivity).ReturnCodeVar;
            this.teReturnCodeVar.EditValueChanged += new System.EventHandler(this.teReturnCodeVar_EditValueChanged);
        }
        #endregion

        #region Event Handlers

        #region File
        private void beAutomationScript_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // GetFile is given the current text as its starting value. The text is replaced only
            // when the returned name differs, and that change raises EditValueChanged, which saves
            // it.
            string fileName = SelectFileEditor.GetFile(CurrentActivity, GetPropertyDescriptor("AutomationScript"), this.beAutomationScript.Text);

            if (!this.beAutomationScript.Text.Equals(fileName)) this.beAutomationScript.ToolTip = this.beAutomationScript.Text = fileName;
        }
        private void beAutomationScript_EditValueChanged(object sender, EventArgs e)
        {
            // The result of UpdateTextEditControl decides whether the activity is written. This
            // handler also runs on Leave, so a change still waiting out the 1000 ms buffer is
            // committed as soon as focus moves away.
            if (UpdateTextEditControl(this.beAutomationScript, (CurrentActivity as RunAutomationScriptActivity).AutomationScript))
            {
                UpdateActivity(GetPropertyDescriptor("AutomationScript"), this.beAutomationScript.Text);
            }
        }

        #endregion
        #region Parameters

        private void teReturnCodeVar_EditValueChanged(object sender, EventArgs e)
        {
            // The text is trimmed before the comparison, so " rc " against a stored "rc" counts as
            // unchanged and nothing is written. A null stored value never equals the text, so it
            // always triggers an update.
            string var = this.teReturnCodeVar.Text.Trim();
            if (!var.Equals((CurrentActivity as RunAutomationScriptActivity).ReturnCodeVar))
            {
                UpdateActivity(GetPropertyDescriptor("ReturnCodeVar"), var);
            }
        }
        #endregion
        #region Public Overrides

        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> fileErrors = new List<string>();
            List<string> parameterErrors = new List<string>();

            foreach (ValidationError error in errors)
            {
                // Error number 50 goes to the return-code box and 100 goes to the script box; any
                // other number is dropped. Both controls are always handed a list, even an empty
                // one.
                switch (error.ErrorNumber)
                {
                    case 50:
                        parameterErrors.Add(error.ErrorText);
                        break;

                    case 100:
                        fileErrors.Add(error.ErrorText);
                        break;
                }
            }

            SetControlErrors(fileErrors, this.beAutomationScript);
            SetControlErrors(parameterErrors, this.teReturnCodeVar);
        }
        #endregion

        #endregion
    }

}
