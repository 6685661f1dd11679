namespace Quest.Toad.Workflow.Activities
{
	partial class VariableValueEntryControl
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
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			this.cmbeName = new DevExpress.XtraEditors.ComboBoxEdit();
			this.tlblVariableType = new Quest.Toad.Controls.ToadLabel();
			this.tlblVariableName = new Quest.Toad.Controls.ToadLabel();
			this.tlblSetValue = new Quest.Toad.Controls.ToadLabel();
			this.sbtnAddVariable = new DevExpress.XtraEditors.SimpleButton();
			this.sbtnDeleteVariable = new DevExpress.XtraEditors.SimpleButton();
			this.lbxVariables = new System.Windows.Forms.ListBox();
			this.tlblVarType = new Quest.Toad.Controls.ToadLabel();
			this.beValue = new DevExpress.XtraEditors.ButtonEdit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beValue.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbeName
			// 
			this.cmbeName.Location = new System.Drawing.Point(317, 6);
			this.cmbeName.Name = "cmbeName";
			this.cmbeName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbeName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.cmbeName.Size = new System.Drawing.Size(300, 20);
			this.cmbeName.TabIndex = 4;
			this.cmbeName.SelectedIndexChanged += new System.EventHandler(this.cmbeName_SelectedIndexChanged);
			this.cmbeName.Enter += new System.EventHandler(this.cmbeName_Enter);
			// 
			// tlblVariableType
			// 
			this.tlblVariableType.AutoSize = true;
			this.tlblVariableType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlblVariableType.Location = new System.Drawing.Point(233, 37);
			this.tlblVariableType.Name = "tlblVariableType";
			this.tlblVariableType.Size = new System.Drawing.Size(71, 13);
			this.tlblVariableType.TabIndex = 58;
			this.tlblVariableType.Text = "Variable type:";
			this.tlblVariableType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tlblVariableName
			// 
			this.tlblVariableName.AutoSize = true;
			this.tlblVariableName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlblVariableName.Location = new System.Drawing.Point(233, 10);
			this.tlblVariableName.Name = "tlblVariableName";
			this.tlblVariableName.Size = new System.Drawing.Size(77, 13);
			this.tlblVariableName.TabIndex = 55;
			this.tlblVariableName.Text = "Variable name:";
			this.tlblVariableName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tlblSetValue
			// 
			this.tlblSetValue.AutoSize = true;
			this.tlblSetValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlblSetValue.Location = new System.Drawing.Point(233, 64);
			this.tlblSetValue.Name = "tlblSetValue";
			this.tlblSetValue.Size = new System.Drawing.Size(77, 13);
			this.tlblSetValue.TabIndex = 54;
			this.tlblSetValue.Text = "Variable value:";
			this.tlblSetValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// sbtnAddVariable
			// 
			this.sbtnAddVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.sbtnAddVariable.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.sbtnAddVariable.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.sbtnAddVariable.Appearance.Options.UseBackColor = true;
			this.sbtnAddVariable.Appearance.Options.UseBorderColor = true;
			this.sbtnAddVariable.Appearance.Options.UseFont = true;
			this.sbtnAddVariable.Location = new System.Drawing.Point(77, 179);
			this.sbtnAddVariable.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
			this.sbtnAddVariable.LookAndFeel.UseDefaultLookAndFeel = false;
			this.sbtnAddVariable.Name = "sbtnAddVariable";
			this.sbtnAddVariable.Size = new System.Drawing.Size(24, 23);
			this.sbtnAddVariable.TabIndex = 2;
			this.sbtnAddVariable.Text = "+";
			this.sbtnAddVariable.ToolTip = "Add Variable";
			this.sbtnAddVariable.Click += new System.EventHandler(this.sbtnAddVariable_Click);
			// 
			// sbtnDeleteVariable
			// 
			this.sbtnDeleteVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.sbtnDeleteVariable.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.sbtnDeleteVariable.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.sbtnDeleteVariable.Appearance.Options.UseBackColor = true;
			this.sbtnDeleteVariable.Appearance.Options.UseBorderColor = true;
			this.sbtnDeleteVariable.Appearance.Options.UseFont = true;
			this.sbtnDeleteVariable.Location = new System.Drawing.Point(107, 179);
			this.sbtnDeleteVariable.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
			this.sbtnDeleteVariable.LookAndFeel.UseDefaultLookAndFeel = false;
			this.sbtnDeleteVariable.Name = "sbtnDeleteVariable";
			this.sbtnDeleteVariable.Size = new System.Drawing.Size(22, 23);
			this.sbtnDeleteVariable.TabIndex = 3;
			this.sbtnDeleteVariable.Text = "-";
			this.sbtnDeleteVariable.ToolTip = "Delete Variable";
			this.sbtnDeleteVariable.Click += new System.EventHandler(this.sbtnDeleteVariable_Click);
			// 
			// lbxVariables
			// 
			this.lbxVariables.FormattingEnabled = true;
			this.lbxVariables.Location = new System.Drawing.Point(6, 6);
			this.lbxVariables.Name = "lbxVariables";
			this.lbxVariables.Size = new System.Drawing.Size(200, 160);
			this.lbxVariables.TabIndex = 1;
			this.lbxVariables.SelectedIndexChanged += new System.EventHandler(this.lbxVariables_SelectedIndexChanged);
			// 
			// tlblVarType
			// 
			this.tlblVarType.AutoSize = true;
			this.tlblVarType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlblVarType.Location = new System.Drawing.Point(317, 37);
			this.tlblVarType.Name = "tlblVarType";
			this.tlblVarType.Size = new System.Drawing.Size(71, 13);
			this.tlblVarType.TabIndex = 60;
			this.tlblVarType.Text = "tlblVarType";
			this.tlblVarType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// beValue
			// 
			this.beValue.Location = new System.Drawing.Point(317, 60);
			this.beValue.Name = "beValue";
			serializableAppearanceObject1.Font = new System.Drawing.Font("Arial Narrow", 7F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
			serializableAppearanceObject1.Options.UseFont = true;
			serializableAppearanceObject1.Options.UseTextOptions = true;
			serializableAppearanceObject1.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.beValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "(x)=", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.Default, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true)});
			this.beValue.Properties.EditValueChangedDelay = 1000;
			this.beValue.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
			this.beValue.Size = new System.Drawing.Size(300, 20);
			this.beValue.TabIndex = 5;
			this.beValue.ToolTip = "Build variable expression";
			this.beValue.EditValueChanged += new System.EventHandler(this.beValue_EditValueChanged);
			this.beValue.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beValue_ButtonClick);
			// 
			// VariableValueEntryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.beValue);
			this.Controls.Add(this.tlblVarType);
			this.Controls.Add(this.cmbeName);
			this.Controls.Add(this.tlblVariableType);
			this.Controls.Add(this.tlblVariableName);
			this.Controls.Add(this.tlblSetValue);
			this.Controls.Add(this.sbtnAddVariable);
			this.Controls.Add(this.sbtnDeleteVariable);
			this.Controls.Add(this.lbxVariables);
			this.Name = "VariableValueEntryControl";
			this.Size = new System.Drawing.Size(647, 205);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beValue.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraEditors.ComboBoxEdit cmbeName;
		private Quest.Toad.Controls.ToadLabel tlblVariableType;
		private Quest.Toad.Controls.ToadLabel tlblVariableName;
		private Quest.Toad.Controls.ToadLabel tlblSetValue;
		private DevExpress.XtraEditors.SimpleButton sbtnAddVariable;
		private DevExpress.XtraEditors.SimpleButton sbtnDeleteVariable;
		private System.Windows.Forms.ListBox lbxVariables;
		private Quest.Toad.Controls.ToadLabel tlblVarType;
		private DevExpress.XtraEditors.ButtonEdit beValue;
	}
}
