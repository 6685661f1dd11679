#region Using Directives


using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

using Quest.Toad.Automation;
using Quest.Toad.Controls;

#endregion

namespace Quest.Toad.Workflow.Activities
{
	partial class RunEntryControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			this.lblProgram = new ToadLabel();
			this.tlblRunDirectory = new ToadLabel();
			this.tlblArguments = new ToadLabel();
			this.teArguments = new DevExpress.XtraEditors.TextEdit();
			this.beProgram = new DevExpress.XtraEditors.ButtonEdit();
			this.beRunDirectory = new DevExpress.XtraEditors.ButtonEdit();
			this.chbNormal = new DevExpress.XtraEditors.CheckButton();
			this.chbMinimized = new DevExpress.XtraEditors.CheckButton();
			this.chbMaximized = new DevExpress.XtraEditors.CheckButton();
			this.tlblRunStyle = new ToadLabel();
			this.teVerb = new DevExpress.XtraEditors.TextEdit();
			this.tlblVerb = new ToadLabel();
			this.chkeWaitToExit = new DevExpress.XtraEditors.CheckEdit();
			this.tlblWaitMinutesLeft = new ToadLabel();
			this.tlblWaitMinutesRight = new ToadLabel();
			this.tseWaitMinutes = new ToadSpinEdit();
			this.tlblReturnCodeVarNameLabel = new ToadLabel();
			this.teReturnCodeVar = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teArguments.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beProgram.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beRunDirectory.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teVerb.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeWaitToExit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tseWaitMinutes.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teReturnCodeVar.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblProgram
			// 
			this.lblProgram.AutoSize = true;
			this.lblProgram.Location = new System.Drawing.Point(11, 19);
			this.lblProgram.Name = "lblProgram";
			this.lblProgram.Size = new System.Drawing.Size(49, 13);
			this.lblProgram.TabIndex = 38;
			this.lblProgram.Text = "Program:";
			this.lblProgram.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tlblRunDirectory
			// 
			this.tlblRunDirectory.AutoSize = true;
			this.tlblRunDirectory.Location = new System.Drawing.Point(11, 69);
			this.tlblRunDirectory.Name = "tlblRunDirectory";
			this.tlblRunDirectory.Size = new System.Drawing.Size(73, 13);
			this.tlblRunDirectory.TabIndex = 40;
			this.tlblRunDirectory.Text = "Run directory:";
			this.tlblRunDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tlblArguments
			// 
			this.tlblArguments.AutoSize = true;
			this.tlblArguments.Location = new System.Drawing.Point(11, 44);
			this.tlblArguments.Name = "tlblArguments";
			this.tlblArguments.Size = new System.Drawing.Size(60, 13);
			this.tlblArguments.TabIndex = 42;
			this.tlblArguments.Text = "Arguments:";
			this.tlblArguments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// teArguments
			// 
			this.teArguments.AllowDrop = true;
			this.teArguments.Location = new System.Drawing.Point(90, 40);
			this.teArguments.Name = "teArguments";
			this.teArguments.Properties.EditValueChangedDelay = 1000;
			this.teArguments.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.BufferedDelay;
			this.teArguments.Size = new System.Drawing.Size(280, 20);
			this.teArguments.TabIndex = 2;
			this.teArguments.EditValueChanged += new System.EventHandler(this.teArguments_EditValueChanged);
			this.teArguments.Leave += new System.EventHandler(this.teArguments_EditValueChanged);
			// 
			// beProgram
			// 
			this.beProgram.AllowDrop = true;
			this.beProgram.Location = new System.Drawing.Point(90, 15);
			this.beProgram.Name = "beProgram";
			this.beProgram.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false,
            DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new KeyShortcut(System.Windows.Forms.Keys.None), new SerializableAppearanceObject(),
            "Please specify the program path", null, null, true)});
			this.beProgram.Properties.EditValueChangedDelay = 1000;
			this.beProgram.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.BufferedDelay;
			this.beProgram.Size = new System.Drawing.Size(280, 20);
			this.beProgram.TabIndex = 1;
			this.beProgram.ToolTipController = this.toolTipController;
			this.beProgram.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beProgram_ButtonClick);
			this.beProgram.EditValueChanged += new System.EventHandler(this.beProgram_EditValueChanged);
			this.beProgram.Leave += new System.EventHandler(this.beProgram_EditValueChanged);
			// 
			// beRunDirectory
			// 
			this.beRunDirectory.AllowDrop = true;
			this.beRunDirectory.Location = new System.Drawing.Point(90, 65);
			this.beRunDirectory.Name = "beRunDirectory";
			this.beRunDirectory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false,
            DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new KeyShortcut(System.Windows.Forms.Keys.None), new SerializableAppearanceObject(),
            "Please specify the program path", null, null, true)});
			this.beRunDirectory.Properties.EditValueChangedDelay = 1000;
			this.beRunDirectory.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.BufferedDelay;
			this.beRunDirectory.Size = new System.Drawing.Size(280, 20);
			this.beRunDirectory.TabIndex = 3;
			this.beRunDirectory.ToolTipController = this.toolTipController;
			this.beRunDirectory.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beRunDirectory_ButtonClick);
			this.beRunDirectory.EditValueChanged += new System.EventHandler(this.beRunDirectory_EditValueChanged);
			this.beRunDirectory.Leave += new System.EventHandler(this.beRunDirectory_EditValueChanged);
			// 
			// chbNormal
			// 
			this.chbNormal.GroupIndex = 1;
			this.chbNormal.Location = new System.Drawing.Point(118, 91);
			this.chbNormal.Name = "chbNormal";
			this.chbNormal.Size = new System.Drawing.Size(75, 23);
			this.chbNormal.TabIndex = 4;
			this.chbNormal.TabStop = false;
			this.chbNormal.Text = "N&ormal";
			this.chbNormal.Click += new System.EventHandler(this.chbNormal_Click);
			// 
			// chbMinimized
			// 
			this.chbMinimized.Checked = true;
			this.chbMinimized.GroupIndex = 1;
			this.chbMinimized.Location = new System.Drawing.Point(194, 91);
			this.chbMinimized.Name = "chbMinimized";
			this.chbMinimized.Size = new System.Drawing.Size(75, 23);
			this.chbMinimized.TabIndex = 5;
			this.chbMinimized.Text = "&Minimized";
			this.chbMinimized.Click += new System.EventHandler(this.chbMinimized_Click);
			// 
			// chbMaximized
			// 
			this.chbMaximized.GroupIndex = 1;
			this.chbMaximized.Location = new System.Drawing.Point(270, 91);
			this.chbMaximized.Name = "chbMaximized";
			this.chbMaximized.Size = new System.Drawing.Size(75, 23);
			this.chbMaximized.TabIndex = 6;
			this.chbMaximized.TabStop = false;
			this.chbMaximized.Text = "Ma&ximized";
			this.chbMaximized.Click += new System.EventHandler(this.chbMaximized_Click);
			// 
			// tlblRunStyle
			// 
			this.tlblRunStyle.AutoSize = true;
			this.tlblRunStyle.Location = new System.Drawing.Point(11, 96);
			this.tlblRunStyle.Name = "tlblRunStyle";
			this.tlblRunStyle.Size = new System.Drawing.Size(54, 13);
			this.tlblRunStyle.TabIndex = 52;
			this.tlblRunStyle.Text = "Run style:";
			this.tlblRunStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// teVerb
			// 
			this.teVerb.AllowDrop = true;
			this.teVerb.Location = new System.Drawing.Point(432, 16);
			this.teVerb.Name = "teVerb";
			this.teVerb.Properties.EditValueChangedDelay = 1000;
			this.teVerb.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.BufferedDelay;
			this.teVerb.Size = new System.Drawing.Size(261, 20);
			this.teVerb.TabIndex = 7;
			this.teVerb.EditValueChanged += new System.EventHandler(this.teVerb_EditValueChanged);
			this.teVerb.Leave += new System.EventHandler(this.teVerb_EditValueChanged);
			// 
			// tlblVerb
			// 
			this.tlblVerb.AutoSize = true;
			this.tlblVerb.Location = new System.Drawing.Point(394, 19);
			this.tlblVerb.Name = "tlblVerb";
			this.tlblVerb.Size = new System.Drawing.Size(32, 13);
			this.tlblVerb.TabIndex = 55;
			this.tlblVerb.Text = "Verb:";
			this.tlblVerb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkeWaitToExit
			// 
			this.chkeWaitToExit.Location = new System.Drawing.Point(432, 41);
			this.chkeWaitToExit.Name = "chkeWaitToExit";
			this.chkeWaitToExit.Properties.Caption = "Wait for program to exit";
			this.chkeWaitToExit.Size = new System.Drawing.Size(144, 19);
			this.chkeWaitToExit.TabIndex = 8;
			this.chkeWaitToExit.CheckedChanged += new System.EventHandler(this.chkeWaitToExit_CheckedChanged);
			// 
			// tlblWaitMinutesLeft
			// 
			this.tlblWaitMinutesLeft.AutoSize = true;
			this.tlblWaitMinutesLeft.Location = new System.Drawing.Point(432, 69);
			this.tlblWaitMinutesLeft.Name = "tlblWaitMinutesLeft";
			this.tlblWaitMinutesLeft.Size = new System.Drawing.Size(64, 13);
			this.tlblWaitMinutesLeft.TabIndex = 56;
			this.tlblWaitMinutesLeft.Text = "Cancel after";
			this.tlblWaitMinutesLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tlblWaitMinutesRight
			// 
			this.tlblWaitMinutesRight.AutoSize = true;
			this.tlblWaitMinutesRight.Location = new System.Drawing.Point(571, 69);
			this.tlblWaitMinutesRight.Name = "tlblWaitMinutesRight";
			this.tlblWaitMinutesRight.Size = new System.Drawing.Size(43, 13);
			this.tlblWaitMinutesRight.TabIndex = 57;
			this.tlblWaitMinutesRight.Text = "minutes";
			this.tlblWaitMinutesRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tseWaitMinutes
			// 
			this.tseWaitMinutes.AllowDrop = true;
			this.tseWaitMinutes.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.tseWaitMinutes.Enabled = false;
			this.tseWaitMinutes.Location = new System.Drawing.Point(509, 65);
			this.tseWaitMinutes.Name = "tseWaitMinutes";
			this.tseWaitMinutes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.tseWaitMinutes.Properties.EditValueChangedDelay = 1000;
			this.tseWaitMinutes.Properties.IsFloatValue = false;
			this.tseWaitMinutes.Properties.Mask.EditMask = "\\d+";
			this.tseWaitMinutes.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.tseWaitMinutes.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.tseWaitMinutes.SelectAllOnFocus = true;
			this.tseWaitMinutes.Size = new System.Drawing.Size(55, 20);
			this.tseWaitMinutes.TabIndex = 9;
			this.tseWaitMinutes.EditValueChanged += new System.EventHandler(this.tseWaitMinutes_EditValueChanged);
			// 
			// tlblReturnCodeVarNameLabel
			// 
			this.tlblReturnCodeVarNameLabel.AutoSize = true;
			this.tlblReturnCodeVarNameLabel.Location = new System.Drawing.Point(394, 96);
			this.tlblReturnCodeVarNameLabel.Name = "tlblReturnCodeVarNameLabel";
			this.tlblReturnCodeVarNameLabel.Size = new System.Drawing.Size(109, 13);
			this.tlblReturnCodeVarNameLabel.TabIndex = 62;
			this.tlblReturnCodeVarNameLabel.Text = "Return code variable:";
			this.tlblReturnCodeVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// teReturnCodeVar
			// 
			this.teReturnCodeVar.Location = new System.Drawing.Point(509, 92);
			this.teReturnCodeVar.Name = "teReturnCodeVar";
			this.teReturnCodeVar.Properties.EditValueChangedDelay = 1000;
			this.teReturnCodeVar.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.BufferedDelay;
			this.teReturnCodeVar.Size = new System.Drawing.Size(184, 20);
			this.teReturnCodeVar.TabIndex = 10;
			this.teReturnCodeVar.EditValueChanged += new System.EventHandler(this.teReturnCodeVar_EditValueChanged);
			this.teReturnCodeVar.Leave += new System.EventHandler(this.teReturnCodeVar_EditValueChanged);
			// 
			// RunEntryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.teReturnCodeVar);
			this.Controls.Add(this.tlblReturnCodeVarNameLabel);
			this.Controls.Add(this.tseWaitMinutes);
			this.Controls.Add(this.tlblWaitMinutesRight);
			this.Controls.Add(this.tlblWaitMinutesLeft);
			this.Controls.Add(this.chkeWaitToExit);
			this.Controls.Add(this.teVerb);
			this.Controls.Add(this.tlblVerb);
			this.Controls.Add(this.tlblRunStyle);
			this.Controls.Add(this.chbMaximized);
			this.Controls.Add(this.chbMinimized);
			this.Controls.Add(this.chbNormal);
			this.Controls.Add(this.beRunDirectory);
			this.Controls.Add(this.beProgram);
			this.Controls.Add(this.teArguments);
			this.Controls.Add(this.tlblArguments);
			this.Controls.Add(this.tlblRunDirectory);
			this.Controls.Add(this.lblProgram);
			this.Name = "RunEntryControl";
			this.Size = new System.Drawing.Size(719, 125);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teArguments.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beProgram.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beRunDirectory.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teVerb.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeWaitToExit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tseWaitMinutes.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teReturnCodeVar.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private ToadLabel	lblProgram;
		private ToadLabel	tlblRunDirectory;
		private ToadLabel	tlblArguments;
		private DevExpress.XtraEditors.TextEdit teArguments;
		private DevExpress.XtraEditors.ButtonEdit beProgram;
		private DevExpress.XtraEditors.ButtonEdit beRunDirectory;
		private DevExpress.XtraEditors.CheckButton chbNormal;
		private DevExpress.XtraEditors.CheckButton chbMinimized;
		private DevExpress.XtraEditors.CheckButton chbMaximized;
		private ToadLabel	tlblRunStyle;
		private DevExpress.XtraEditors.TextEdit teVerb;
		private ToadLabel	tlblVerb;
		private DevExpress.XtraEditors.CheckEdit chkeWaitToExit;
		private ToadLabel	tlblWaitMinutesLeft;
		private ToadLabel	tlblWaitMinutesRight;
		private ToadSpinEdit tseWaitMinutes;
		private ToadLabel tlblReturnCodeVarNameLabel;
		private DevExpress.XtraEditors.TextEdit teReturnCodeVar;
	}
}
