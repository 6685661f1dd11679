using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraWizard;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    public partial class InputSqlStatementControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl lblParagraph;
        private Quest.Toad.Editor.EditorControl ecSqlText;
        private DevExpress.XtraEditors.ComboBoxEdit ceSqlFile;
        private DevExpress.XtraEditors.CheckEdit chkeLinkFile;
        private DevExpress.XtraEditors.TextEdit txtDatasetVariable;
        private DevExpress.XtraEditors.LabelControl lblDatasetVariable;
        private DevExpress.XtraEditors.PanelControl panelDatasetVariable;
        private DevExpress.XtraEditors.LabelControl lblDatasetParagraph;
        private DevExpress.XtraEditors.PanelControl panelSqlStatement;
        private System.Windows.Forms.ErrorProvider errorProvider;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.components = new System.ComponentModel.Container();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			this.lblParagraph = new DevExpress.XtraEditors.LabelControl();
			this.ecSqlText = new Quest.Toad.Editor.EditorControl();
			this.ceSqlFile = new DevExpress.XtraEditors.ComboBoxEdit();
			this.chkeLinkFile = new DevExpress.XtraEditors.CheckEdit();
			this.txtDatasetVariable = new DevExpress.XtraEditors.TextEdit();
			this.lblDatasetVariable = new DevExpress.XtraEditors.LabelControl();
			this.panelDatasetVariable = new DevExpress.XtraEditors.PanelControl();
			this.lblDatasetParagraph = new DevExpress.XtraEditors.LabelControl();
			this.panelSqlStatement = new DevExpress.XtraEditors.PanelControl();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ceSqlFile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeLinkFile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDatasetVariable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelDatasetVariable)).BeginInit();
			this.panelDatasetVariable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelSqlStatement)).BeginInit();
			this.panelSqlStatement.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// lblParagraph
			// 
			this.lblParagraph.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.lblParagraph.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.lblParagraph.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lblParagraph.Dock = System.Windows.Forms.DockStyle.Top;
			this.helpTopicProvider.SetHelpFile(this.lblParagraph, "");
			this.helpTopicProvider.SetHelpTopic(this.lblParagraph, "");
			this.lblParagraph.Location = new System.Drawing.Point(0, 0);
			this.lblParagraph.Name = "lblParagraph";
			this.lblParagraph.Size = new System.Drawing.Size(505, 36);
			this.lblParagraph.TabIndex = 0;
			this.lblParagraph.Text = "Choose an existing SQL script by clicking browse, or input a SQL statement below." +
				"";
			// 
			// ecSqlText
			// 
			this.ecSqlText.AllowDrop = true;
			this.ecSqlText.AutoList = true;
			this.ecSqlText.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ecSqlText.EditorForm = null;
			this.ecSqlText.Encoding = null;
			this.helpTopicProvider.SetHelpFile(this.ecSqlText, "");
			this.helpTopicProvider.SetHelpTopic(this.ecSqlText, "");
			this.ecSqlText.HighlightDateRangeLabels = false;
			this.ecSqlText.HighPerformanceMode = false;
			this.ecSqlText.Location = new System.Drawing.Point(0, 78);
			this.ecSqlText.Name = "ecSqlText";
			this.ecSqlText.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
			this.ecSqlText.ReadOnly = false;
			this.ecSqlText.Size = new System.Drawing.Size(505, 137);
			this.ecSqlText.TabIndex = 4;
			this.ecSqlText.Leave += new System.EventHandler(this.ecSqlText_Leave);
			// 
			// ceSqlFile
			// 
			this.helpTopicProvider.SetHelpFile(this.ceSqlFile, "");
			this.helpTopicProvider.SetHelpTopic(this.ceSqlFile, "");
			this.ceSqlFile.Location = new System.Drawing.Point(2, 52);
			this.ceSqlFile.Name = "ceSqlFile";
			this.ceSqlFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Choose from files in project manager", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "Browse for SQL file", null, null, true)});
			this.ceSqlFile.Size = new System.Drawing.Size(392, 20);
			this.ceSqlFile.TabIndex = 5;
			this.ceSqlFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ceSqlFile_ButtonClick);
			this.ceSqlFile.EditValueChanged += new System.EventHandler(this.ceSqlFile_EditValueChanged);
			this.ceSqlFile.Enter += new System.EventHandler(this.ceSqlFile_Enter);
			// 
			// chkeLinkFile
			// 
			this.helpTopicProvider.SetHelpFile(this.chkeLinkFile, "");
			this.helpTopicProvider.SetHelpTopic(this.chkeLinkFile, "");
			this.chkeLinkFile.Location = new System.Drawing.Point(415, 53);
			this.chkeLinkFile.Name = "chkeLinkFile";
			this.chkeLinkFile.Properties.Caption = "Link SQL file";
			this.chkeLinkFile.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.chkeLinkFile.Size = new System.Drawing.Size(82, 19);
			this.chkeLinkFile.TabIndex = 6;
			this.chkeLinkFile.CheckedChanged += new System.EventHandler(this.chkeLinkFile_CheckedChanged);
			// 
			// txtDatasetVariable
			// 
			this.txtDatasetVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.helpTopicProvider.SetHelpFile(this.txtDatasetVariable, "");
			this.helpTopicProvider.SetHelpTopic(this.txtDatasetVariable, "");
			this.txtDatasetVariable.Location = new System.Drawing.Point(118, 58);
			this.txtDatasetVariable.Name = "txtDatasetVariable";
			this.txtDatasetVariable.Size = new System.Drawing.Size(178, 20);
			this.txtDatasetVariable.TabIndex = 7;
			this.txtDatasetVariable.EditValueChanged += new System.EventHandler(this.txtDatasetVariable_EditValueChanged);
			// 
			// lblDatasetVariable
			// 
			this.lblDatasetVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.helpTopicProvider.SetHelpFile(this.lblDatasetVariable, "");
			this.helpTopicProvider.SetHelpTopic(this.lblDatasetVariable, "");
			this.lblDatasetVariable.Location = new System.Drawing.Point(29, 61);
			this.lblDatasetVariable.Name = "lblDatasetVariable";
			this.lblDatasetVariable.Size = new System.Drawing.Size(83, 13);
			this.lblDatasetVariable.TabIndex = 8;
			this.lblDatasetVariable.Text = "Dataset Variable:";
			// 
			// panelDatasetVariable
			// 
			this.panelDatasetVariable.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelDatasetVariable.Controls.Add(this.lblDatasetParagraph);
			this.panelDatasetVariable.Controls.Add(this.lblDatasetVariable);
			this.panelDatasetVariable.Controls.Add(this.txtDatasetVariable);
			this.panelDatasetVariable.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.helpTopicProvider.SetHelpFile(this.panelDatasetVariable, "");
			this.helpTopicProvider.SetHelpTopic(this.panelDatasetVariable, "");
			this.panelDatasetVariable.Location = new System.Drawing.Point(0, 225);
			this.panelDatasetVariable.Name = "panelDatasetVariable";
			this.panelDatasetVariable.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.panelDatasetVariable.Size = new System.Drawing.Size(505, 120);
			this.panelDatasetVariable.TabIndex = 9;
			this.panelDatasetVariable.Visible = false;
			// 
			// lblDatasetParagraph
			// 
			this.lblDatasetParagraph.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.lblDatasetParagraph.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.lblDatasetParagraph.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.helpTopicProvider.SetHelpFile(this.lblDatasetParagraph, "");
			this.helpTopicProvider.SetHelpTopic(this.lblDatasetParagraph, "");
			this.lblDatasetParagraph.Location = new System.Drawing.Point(5, 16);
			this.lblDatasetParagraph.Name = "lblDatasetParagraph";
			this.lblDatasetParagraph.Size = new System.Drawing.Size(471, 46);
			this.lblDatasetParagraph.TabIndex = 9;
			this.lblDatasetParagraph.Text = "Create a variable to store the results of the dataset. This can be used later in " +
				"the script to access the results of this statement.";
			// 
			// panelSqlStatement
			// 
			this.panelSqlStatement.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelSqlStatement.Controls.Add(this.ecSqlText);
			this.panelSqlStatement.Controls.Add(this.lblParagraph);
			this.panelSqlStatement.Controls.Add(this.ceSqlFile);
			this.panelSqlStatement.Controls.Add(this.chkeLinkFile);
			this.panelSqlStatement.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpTopicProvider.SetHelpFile(this.panelSqlStatement, "");
			this.helpTopicProvider.SetHelpTopic(this.panelSqlStatement, "");
			this.panelSqlStatement.Location = new System.Drawing.Point(0, 0);
			this.panelSqlStatement.Name = "panelSqlStatement";
			this.panelSqlStatement.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this.panelSqlStatement.Size = new System.Drawing.Size(505, 225);
			this.panelSqlStatement.TabIndex = 10;
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// InputSqlStatementControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelSqlStatement);
			this.Controls.Add(this.panelDatasetVariable);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "InputSqlStatementControl";
			this.Load += new System.EventHandler(this.InputSqlStatementControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.ceSqlFile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeLinkFile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDatasetVariable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelDatasetVariable)).EndInit();
			this.panelDatasetVariable.ResumeLayout(false);
			this.panelDatasetVariable.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelSqlStatement)).EndInit();
			this.panelSqlStatement.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
