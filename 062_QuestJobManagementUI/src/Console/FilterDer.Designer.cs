namespace Quest.JobManagement.UI.Console
{
    partial class FilterDer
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterDer));
            this.tbFilter = new DevExpress.XtraEditors.TextEdit();
            this.btnPrint = new Quest.JobManagement.UI.Controls.AdvancedButton();
            this.abCancel = new Quest.JobManagement.UI.Controls.AdvancedButton();
            this.abFilter = new Quest.JobManagement.UI.Controls.AdvancedButton();
            this.btnExport = new Quest.JobManagement.UI.Controls.AdvancedButton();
            ((System.ComponentModel.ISupportInitialize)(this.tbFilter.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboFilter
            // 
            this.comboFilter.Visible = false;
            // 
            // cbFilter
            // 
            this.cbFilter.Visible = false;
            // 
            // tbFilter
            // 
            this.tbFilter.Location = new System.Drawing.Point(47, 6);
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.Properties.Appearance.BorderColor = System.Drawing.Color.FromArgb(153, 179, 204);
            this.tbFilter.Properties.Appearance.Options.UseBorderColor = true;
            this.tbFilter.Properties.AppearanceDisabled.BorderColor = System.Drawing.Color.FromArgb(153, 179, 204);
            this.tbFilter.Properties.AppearanceDisabled.Options.UseBorderColor = true;
            this.tbFilter.Properties.AppearanceFocused.BorderColor = System.Drawing.Color.FromArgb(153, 179, 204);
            this.tbFilter.Properties.AppearanceFocused.Options.UseBorderColor = true;
            this.tbFilter.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.tbFilter.Size = new System.Drawing.Size(201, 20);
            this.tbFilter.TabIndex = 5;
            this.tbFilter.EditValueChanged += new System.EventHandler(this.tbFilter_TextChanged);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.Location = new System.Drawing.Point(447, 5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(23, 21);
            this.btnPrint.TabIndex = 6;
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // abCancel
            // 
            this.abCancel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.abCancel.Location = new System.Drawing.Point(329, 6);
            this.abCancel.Name = "abCancel";
            this.abCancel.Size = new System.Drawing.Size(69, 19);
            this.abCancel.TabIndex = 4;
            this.abCancel.Text = "Clear";
            this.abCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.abCancel.UseVisualStyleBackColor = true;
            this.abCancel.Click += new System.EventHandler(this.abCancel_Click);
            // 
            // abFilter
            // 
            this.abFilter.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.abFilter.Location = new System.Drawing.Point(254, 6);
            this.abFilter.Name = "abFilter";
            this.abFilter.Size = new System.Drawing.Size(69, 19);
            this.abFilter.TabIndex = 3;
            this.abFilter.Text = "Apply";
            this.abFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.abFilter.UseVisualStyleBackColor = true;
            this.abFilter.Click += new System.EventHandler(this.abFilter_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
            this.btnExport.Location = new System.Drawing.Point(418, 5);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(23, 21);
            this.btnExport.TabIndex = 7;
            this.btnExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // FilterDer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.tbFilter);
            this.Controls.Add(this.abCancel);
            this.Controls.Add(this.abFilter);
            this.Name = "FilterDer";
            this.Size = new System.Drawing.Size(472, 31);
            this.Controls.SetChildIndex(this.comboFilter, 0);
            this.Controls.SetChildIndex(this.cbFilter, 0);
            this.Controls.SetChildIndex(this.lblCaption, 0);
            this.Controls.SetChildIndex(this.abFilter, 0);
            this.Controls.SetChildIndex(this.abCancel, 0);
            this.Controls.SetChildIndex(this.tbFilter, 0);
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            ((System.ComponentModel.ISupportInitialize)(this.tbFilter.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Quest.JobManagement.UI.Controls.AdvancedButton abFilter;
        private Quest.JobManagement.UI.Controls.AdvancedButton abCancel;
        private DevExpress.XtraEditors.TextEdit tbFilter;
        private Quest.JobManagement.UI.Controls.AdvancedButton btnPrint;
        private Quest.JobManagement.UI.Controls.AdvancedButton btnExport;
    }
}
