namespace Quest.Toad.Workflow.Activities
{
    public sealed partial class BindVarExpressionControl : System.Windows.Forms.UserControl
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.sbtnTest = new DevExpress.XtraEditors.SimpleButton();
            this.lbxOptions = new DevExpress.XtraEditors.ListBoxControl();
            this.tedtExpression = new DevExpress.XtraEditors.TextEdit();
            this.lblResult = new System.Windows.Forms.Label();
            this.lbxType = new DevExpress.XtraEditors.ListBoxControl();
            this.defaultToolTipController1 = new DevExpress.Utils.DefaultToolTipController();
            this.rtxtbResult = new System.Windows.Forms.RichTextBox();
            this.pnlDescription = new DevExpress.XtraEditors.PanelControl();
            this.rtxtbDescription = new System.Windows.Forms.RichTextBox();
            this.lblExpression = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.lbxOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tedtExpression.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDescription)).BeginInit();
            this.pnlDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // sbtnTest
            // 
            this.sbtnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sbtnTest.Location = new System.Drawing.Point(418, 304);
            this.sbtnTest.Name = "sbtnTest";
            this.sbtnTest.Size = new System.Drawing.Size(75, 23);
            this.sbtnTest.TabIndex = 4;
            this.sbtnTest.Text = "&Test";
            this.sbtnTest.Click += new System.EventHandler(this.sbtnTest_Click);
            // 
            // lbxOptions
            // 
            this.lbxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lbxOptions.Items.AddRange(new object[] {
            " "});
            this.lbxOptions.Location = new System.Drawing.Point(117, 32);
            this.lbxOptions.Name = "lbxOptions";
            this.lbxOptions.Size = new System.Drawing.Size(376, 203);
            this.lbxOptions.TabIndex = 3;
            this.lbxOptions.SelectedIndexChanged += new System.EventHandler(this.lbxOptions_SelectedIndexChanged);
            this.lbxOptions.DoubleClick += new System.EventHandler(this.lbxOptions_DoubleClick);
            this.lbxOptions.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lbxOptions_KeyPress);
            // 
            // tedtExpression
            // 
            this.tedtExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tedtExpression.Location = new System.Drawing.Point(117, 4);
            this.tedtExpression.Name = "tedtExpression";
            this.tedtExpression.Properties.EditValueChangedDelay = 1000;
            this.tedtExpression.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.tedtExpression.Size = new System.Drawing.Size(376, 20);
            this.tedtExpression.TabIndex = 1;
            this.tedtExpression.EditValueChanged += new System.EventHandler(this.tedtExpression_TextChanged);
            // 
            // lblResult
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.lblResult, DevExpress.Utils.DefaultBoolean.Default);
            this.lblResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResult.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblResult.Location = new System.Drawing.Point(17, 308);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(395, 28);
            this.lblResult.TabIndex = 14;
            this.lblResult.Visible = false;
            // 
            // lbxType
            // 
            this.lbxType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lbxType.Items.AddRange(new object[] {
            "Variables",
            "Operators",
            "Date Functions",
            "Math Functions",
            "String Functions"});
            this.lbxType.Location = new System.Drawing.Point(17, 32);
            this.lbxType.Name = "lbxType";
            this.lbxType.Size = new System.Drawing.Size(94, 256);
            this.lbxType.TabIndex = 2;
            this.lbxType.SelectedIndexChanged += new System.EventHandler(this.lbxType_SelectedIndexChanged);
            // 
            // defaultToolTipController1
            // 
            // 
            // defaultToolTipController1.DefaultController
            // 
            this.defaultToolTipController1.DefaultController.ToolTipStyle = DevExpress.Utils.ToolTipStyle.Windows7;
            this.defaultToolTipController1.DefaultController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // rtxtbResult
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.rtxtbResult, DevExpress.Utils.DefaultBoolean.Default);
            this.rtxtbResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rtxtbResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtxtbResult.Cursor = System.Windows.Forms.Cursors.Default;
            this.rtxtbResult.ForeColor = System.Drawing.Color.RoyalBlue;
            this.rtxtbResult.Location = new System.Drawing.Point(17, 294);
            this.rtxtbResult.Name = "rtxtbResult";
            this.rtxtbResult.ReadOnly = true;
            this.rtxtbResult.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtxtbResult.Size = new System.Drawing.Size(395, 42);
            this.rtxtbResult.TabIndex = 20;
            this.rtxtbResult.TabStop = false;
            this.rtxtbResult.Text = "";
            // 
            // pnlDescription
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pnlDescription, DevExpress.Utils.DefaultBoolean.Default);
            this.pnlDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDescription.Controls.Add(this.rtxtbDescription);
            this.pnlDescription.Location = new System.Drawing.Point(117, 239);
            this.pnlDescription.Name = "pnlDescription";
            this.pnlDescription.Size = new System.Drawing.Size(376, 49);
            this.pnlDescription.TabIndex = 22;
            // 
            // rtxtbDescription
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.rtxtbDescription, DevExpress.Utils.DefaultBoolean.Default);
            this.rtxtbDescription.BackColor = System.Drawing.SystemColors.Control;
            this.rtxtbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtxtbDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.rtxtbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtbDescription.Location = new System.Drawing.Point(2, 2);
            this.rtxtbDescription.Name = "rtxtbDescription";
            this.rtxtbDescription.ReadOnly = true;
            this.rtxtbDescription.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtxtbDescription.Size = new System.Drawing.Size(372, 45);
            this.rtxtbDescription.TabIndex = 22;
            this.rtxtbDescription.TabStop = false;
            this.rtxtbDescription.Text = "";
            // 
            // lblExpression
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.lblExpression, DevExpress.Utils.DefaultBoolean.Default);
            this.lblExpression.AutoSize = true;
            this.lblExpression.Location = new System.Drawing.Point(50, 8);
            this.lblExpression.Name = "lblExpression";
            this.lblExpression.Size = new System.Drawing.Size(61, 13);
            this.lblExpression.TabIndex = 17;
            this.lblExpression.Text = "Expression:";
            this.lblExpression.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BindVarExpressionControl
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlDescription);
            this.Controls.Add(this.rtxtbResult);
            this.Controls.Add(this.lblExpression);
            this.Controls.Add(this.lbxType);
            this.Controls.Add(this.sbtnTest);
            this.Controls.Add(this.lbxOptions);
            this.Controls.Add(this.tedtExpression);
            this.Controls.Add(this.lblResult);
            this.Name = "BindVarExpressionControl";
            this.Size = new System.Drawing.Size(505, 343);
            ((System.ComponentModel.ISupportInitialize)(this.lbxOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tedtExpression.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDescription)).EndInit();
            this.pnlDescription.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton sbtnTest;
        private DevExpress.XtraEditors.ListBoxControl lbxOptions;
        private DevExpress.XtraEditors.TextEdit tedtExpression;
        private System.Windows.Forms.Label lblResult;
        private DevExpress.XtraEditors.ListBoxControl lbxType;
        private Quest.Toad.Controls.ToadLabel lblExpression;
        private DevExpress.Utils.DefaultToolTipController defaultToolTipController1;
        private System.Windows.Forms.RichTextBox rtxtbResult;
        private DevExpress.XtraEditors.PanelControl pnlDescription;
        private System.Windows.Forms.RichTextBox rtxtbDescription;
    }
}
