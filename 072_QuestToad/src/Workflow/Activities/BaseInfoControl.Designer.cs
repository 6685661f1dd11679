using Quest.Toad.Controls;
namespace Quest.Toad.Workflow.Activities
{
    partial class BaseInfoControl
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
            this.teName = new DevExpress.XtraEditors.TextEdit();
            this.ckStopOnError = new DevExpress.XtraEditors.CheckEdit();
            this.chbEnabled = new DevExpress.XtraEditors.CheckButton();
            this.chbDisabled = new DevExpress.XtraEditors.CheckButton();
            this.lbStatus = new ToadLabel();
            this.lbDescription = new ToadLabel();
            this.lbName = new ToadLabel();
            this.meDescription = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckStopOnError.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.meDescription.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // teName
            // 
            this.teName.Location = new System.Drawing.Point(24, 33);
            this.teName.Name = "teName";
            this.teName.Properties.EditValueChangedDelay = 1000;
            this.teName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teName.Size = new System.Drawing.Size(441, 20);
            this.teName.TabIndex = 1;
            this.teName.EditValueChanged += new System.EventHandler(this.teName_EditValueChanged);
            this.teName.Leave += new System.EventHandler(this.teName_EditValueChanged);
            // 
            // ckStopOnError
            // 
            this.ckStopOnError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ckStopOnError.EditValue = true;
            this.ckStopOnError.Location = new System.Drawing.Point(378, 188);
            this.ckStopOnError.Name = "ckStopOnError";
            this.ckStopOnError.Properties.AutoWidth = true;
            this.ckStopOnError.Properties.Caption = "Stop on Error";
            this.ckStopOnError.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ckStopOnError.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ckStopOnError.Size = new System.Drawing.Size(87, 19);
            this.ckStopOnError.TabIndex = 5;
            this.ckStopOnError.CheckedChanged += new System.EventHandler(this.ckStopOnError_CheckedChanged);
            // 
            // chbEnabled
            // 
            this.chbEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbEnabled.Checked = true;
            this.chbEnabled.GroupIndex = 1;
            this.chbEnabled.Location = new System.Drawing.Point(74, 186);
            this.chbEnabled.Name = "chbEnabled";
            this.chbEnabled.Size = new System.Drawing.Size(75, 23);
            this.chbEnabled.TabIndex = 3;
            this.chbEnabled.Text = "Enabled";
            this.chbEnabled.Click += new System.EventHandler(this.chbEnabled_Click);
            // 
            // chbDisabled
            // 
            this.chbDisabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbDisabled.GroupIndex = 1;
            this.chbDisabled.Location = new System.Drawing.Point(150, 186);
            this.chbDisabled.Name = "chbDisabled";
            this.chbDisabled.Size = new System.Drawing.Size(75, 23);
            this.chbDisabled.TabIndex = 4;
            this.chbDisabled.TabStop = false;
            this.chbDisabled.Text = "Disabled";
            this.chbDisabled.Click += new System.EventHandler(this.chbDisabled_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbStatus.AutoSize = true;
            this.lbStatus.Location = new System.Drawing.Point(21, 191);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(37, 13);
            this.lbStatus.TabIndex = 10;
            this.lbStatus.Text = "Status";
            this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbDescription
            // 
            this.lbDescription.AutoSize = true;
            this.lbDescription.Location = new System.Drawing.Point(21, 66);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(60, 13);
            this.lbDescription.TabIndex = 9;
            this.lbDescription.Text = "Description";
            this.lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new System.Drawing.Point(21, 17);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(35, 13);
            this.lbName.TabIndex = 8;
            this.lbName.Text = "Name";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // meDescription
            // 
            this.meDescription.AllowDrop = true;
            this.meDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.meDescription.Location = new System.Drawing.Point(24, 82);
            this.meDescription.Name = "meDescription";
            this.meDescription.Properties.EditValueChangedDelay = 1000;
            this.meDescription.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.meDescription.Size = new System.Drawing.Size(441, 87);
            this.meDescription.TabIndex = 2;
            this.meDescription.EditValueChanged += new System.EventHandler(this.meDescription_EditValueChanged);
            this.meDescription.Leave += new System.EventHandler(this.meDescription_EditValueChanged);
            // 
            // BaseInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.meDescription);
            this.Controls.Add(this.chbDisabled);
            this.Controls.Add(this.chbEnabled);
            this.Controls.Add(this.ckStopOnError);
            this.Controls.Add(this.teName);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.lbName);
            this.Name = "BaseInfoControl";
            this.Size = new System.Drawing.Size(484, 222);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckStopOnError.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.meDescription.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private ToadLabel lbName;
        private DevExpress.XtraEditors.TextEdit teName;
        private ToadLabel lbStatus;
        private ToadLabel lbDescription;
        private DevExpress.XtraEditors.CheckEdit ckStopOnError;
        private DevExpress.XtraEditors.CheckButton chbEnabled;
        private DevExpress.XtraEditors.CheckButton chbDisabled;
        private DevExpress.XtraEditors.MemoEdit meDescription;
    }
}
