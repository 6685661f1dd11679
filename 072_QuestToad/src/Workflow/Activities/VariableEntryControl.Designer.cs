namespace Quest.Toad.Workflow.Activities
{
    partial class VariableEntryControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableEntryControl));
            this.lbxVariables = new System.Windows.Forms.ListBox();
            this.sbtnDeleteVariable = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnAddVariable = new DevExpress.XtraEditors.SimpleButton();
            this.tlblSetValue = new Quest.Toad.Controls.ToadLabel();
            this.tlblVariableName = new Quest.Toad.Controls.ToadLabel();
            this.pnlSetValue = new System.Windows.Forms.Panel();
            this.sbtnBuildExpression = new DevExpress.XtraEditors.SimpleButton();
            this.teValue = new DevExpress.XtraEditors.TextEdit();
            this.baseSQLEntryControl11 = new Quest.Toad.Workflow.Activities.BaseSQLEntryControl();
            this.cmbeVarType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tlblVariableType = new Quest.Toad.Controls.ToadLabel();
            this.teName = new DevExpress.XtraEditors.TextEdit();

            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlSetValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeVarType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lbxVariables
            // 
            this.lbxVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbxVariables.FormattingEnabled = true;
            this.lbxVariables.Location = new System.Drawing.Point(6, 6);
            this.lbxVariables.Name = "lbxVariables";
            this.lbxVariables.Size = new System.Drawing.Size(120, 160);
            this.lbxVariables.TabIndex = 1;
            this.lbxVariables.SelectedIndexChanged += new System.EventHandler(this.lbxVariables_SelectedIndexChanged);
            // 
            // sbtnDeleteVariable
            // 
            this.sbtnDeleteVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.sbtnDeleteVariable.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.sbtnDeleteVariable.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.sbtnDeleteVariable.Appearance.Options.UseBackColor = true;
            this.sbtnDeleteVariable.Appearance.Options.UseBorderColor = true;
            this.sbtnDeleteVariable.Appearance.Options.UseFont = true;
            this.sbtnDeleteVariable.Location = new System.Drawing.Point(65, 178);
            this.sbtnDeleteVariable.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.sbtnDeleteVariable.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sbtnDeleteVariable.Name = "sbtnDeleteVariable";
            this.sbtnDeleteVariable.Size = new System.Drawing.Size(22, 23);
            this.sbtnDeleteVariable.TabIndex = 3;
            this.sbtnDeleteVariable.Text = "-";
            this.sbtnDeleteVariable.ToolTip = "Delete Variable";
            this.sbtnDeleteVariable.Click += new System.EventHandler(this.sbtnDeleteVariable_Click);
            // 
            // sbtnAddVariable
            // 
            this.sbtnAddVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.sbtnAddVariable.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.sbtnAddVariable.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.sbtnAddVariable.Appearance.Options.UseBackColor = true;
            this.sbtnAddVariable.Appearance.Options.UseBorderColor = true;
            this.sbtnAddVariable.Appearance.Options.UseFont = true;
            this.sbtnAddVariable.Location = new System.Drawing.Point(35, 178);
            this.sbtnAddVariable.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.sbtnAddVariable.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sbtnAddVariable.Name = "sbtnAddVariable";
            this.sbtnAddVariable.Size = new System.Drawing.Size(24, 23);
            this.sbtnAddVariable.TabIndex = 2;
            this.sbtnAddVariable.Text = "+";
            this.sbtnAddVariable.ToolTip = "Add Variable";
            this.sbtnAddVariable.Click += new System.EventHandler(this.sbtnAddVariable_Click);
            // 
            // tlblSetValue
            // 
            this.tlblSetValue.AutoSize = true;
            this.tlblSetValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblSetValue.Location = new System.Drawing.Point(160, 64);
            this.tlblSetValue.Name = "tlblSetValue";
            this.tlblSetValue.Size = new System.Drawing.Size(77, 13);
            this.tlblSetValue.TabIndex = 30;
            this.tlblSetValue.Text = "Variable value:";
            this.tlblSetValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblVariableName
            // 
            this.tlblVariableName.AutoSize = true;
            this.tlblVariableName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblVariableName.Location = new System.Drawing.Point(160, 10);
            this.tlblVariableName.Name = "tlblVariableName";
            this.tlblVariableName.Size = new System.Drawing.Size(77, 13);
            this.tlblVariableName.TabIndex = 31;
            this.tlblVariableName.Text = "Variable name:";
            this.tlblVariableName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlSetValue
            // 
            this.pnlSetValue.Controls.Add(this.sbtnBuildExpression);
            this.pnlSetValue.Controls.Add(this.teValue);
            this.pnlSetValue.Location = new System.Drawing.Point(244, 61);
            this.pnlSetValue.Name = "pnlSetValue";
            this.pnlSetValue.Size = new System.Drawing.Size(482, 22);
            this.pnlSetValue.TabIndex = 43;
            // 
            // sbtnBuildExpression
            // 
            this.sbtnBuildExpression.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.sbtnBuildExpression.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.sbtnBuildExpression.Appearance.Options.UseBackColor = true;
            this.sbtnBuildExpression.Appearance.Options.UseBorderColor = true;
            this.sbtnBuildExpression.Appearance.Options.UseFont = true;
            this.sbtnBuildExpression.Dock = System.Windows.Forms.DockStyle.Right;
            this.sbtnBuildExpression.Image = ((System.Drawing.Image)(resources.GetObject("sbtnBuildExpression.Image")));
            this.sbtnBuildExpression.Location = new System.Drawing.Point(461, 0);
            this.sbtnBuildExpression.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.sbtnBuildExpression.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sbtnBuildExpression.Name = "sbtnBuildExpression";
            this.sbtnBuildExpression.Size = new System.Drawing.Size(21, 22);
            this.sbtnBuildExpression.TabIndex = 8;
            this.sbtnBuildExpression.Text = "-";
            this.sbtnBuildExpression.ToolTip = "Build variable expression";
            this.sbtnBuildExpression.Click += new System.EventHandler(this.sbtnBuildExpression_Click);
            // 
            // teValue
            // 
            this.teValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teValue.Location = new System.Drawing.Point(0, 0);
            this.teValue.Name = "teValue";
            this.teValue.Properties.EditValueChangedDelay = 1000;
            this.teValue.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Delay;
            this.teValue.Properties.EditValueChanged += new System.EventHandler(this.teValue_EditValueChanged);
            this.teValue.Size = new System.Drawing.Size(482, 20);
            this.teValue.TabIndex = 9;
            this.teValue.EditValueChanged += new System.EventHandler(this.teValue_EditValueChanged);
            this.teValue.Leave += new System.EventHandler(this.teValue_EditValueChanged);
            // 
            // baseSQLEntryControl11
            // 
            this.baseSQLEntryControl11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.baseSQLEntryControl11.Interval = 0;
            this.baseSQLEntryControl11.Location = new System.Drawing.Point(244, 61);
            this.baseSQLEntryControl11.Name = "baseSQLEntryControl11";
            this.baseSQLEntryControl11.Size = new System.Drawing.Size(482, 144);
            this.baseSQLEntryControl11.TabIndex = 44;
            // 
            // cmbeVarType
            // 
            this.cmbeVarType.Location = new System.Drawing.Point(244, 33);
            this.cmbeVarType.Name = "cmbeVarType";
            this.cmbeVarType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbeVarType.Properties.Items.AddRange(new object[] {
            "String",
            "Number",
            "DateTime",
            "Boolean",
            "SQL"});
            this.cmbeVarType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbeVarType.Size = new System.Drawing.Size(223, 20);
            this.cmbeVarType.TabIndex = 7;
            this.cmbeVarType.SelectedIndexChanged += new System.EventHandler(this.cmbeVarType_SelectedIndexChanged);
            // 
            // tlblVariableType
            // 
            this.tlblVariableType.AutoSize = true;
            this.tlblVariableType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblVariableType.Location = new System.Drawing.Point(160, 37);
            this.tlblVariableType.Name = "tlblVariableType";
            this.tlblVariableType.Size = new System.Drawing.Size(71, 13);
            this.tlblVariableType.TabIndex = 46;
            this.tlblVariableType.Text = "Variable type:";
            this.tlblVariableType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // teName
            // 
            this.teName.Location = new System.Drawing.Point(244, 6);
            this.teName.Name = "teName";
            this.teName.Properties.EditValueChangedDelay = 1000;
            this.teName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Delay;
            this.teName.Size = new System.Drawing.Size(223, 20);
            this.teName.TabIndex = 4;
            this.teName.EditValueChanged += new System.EventHandler(this.teName_EditValueChanged);
            this.teName.Leave += new System.EventHandler(this.teName_EditValueChanged);
            // 
            // VariableEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlblVariableType);
            this.Controls.Add(this.cmbeVarType);
            this.Controls.Add(this.pnlSetValue);
            this.Controls.Add(this.tlblVariableName);
            this.Controls.Add(this.tlblSetValue);
            this.Controls.Add(this.sbtnAddVariable);
            this.Controls.Add(this.sbtnDeleteVariable);
            this.Controls.Add(this.lbxVariables);
            this.Controls.Add(this.baseSQLEntryControl11);
            this.Controls.Add(this.teName);
            this.Name = "VariableEntryControl";
            this.Size = new System.Drawing.Size(754, 205);
            
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlSetValue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeVarType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListBox lbxVariables;
        private DevExpress.XtraEditors.SimpleButton sbtnDeleteVariable;
        private DevExpress.XtraEditors.SimpleButton sbtnAddVariable;
        private Quest.Toad.Controls.ToadLabel tlblSetValue;
        private Quest.Toad.Controls.ToadLabel tlblVariableName;
        private System.Windows.Forms.Panel pnlSetValue;
        private DevExpress.XtraEditors.TextEdit teValue;
        private DevExpress.XtraEditors.SimpleButton sbtnBuildExpression;
        private BaseSQLEntryControl baseSQLEntryControl11;
        private DevExpress.XtraEditors.ComboBoxEdit cmbeVarType;
        private Quest.Toad.Controls.ToadLabel tlblVariableType;
        private DevExpress.XtraEditors.TextEdit teName;

    }
}
