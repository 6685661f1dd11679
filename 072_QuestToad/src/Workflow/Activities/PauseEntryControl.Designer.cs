namespace Quest.Toad.Workflow.Activities
{
    partial class PauseEntryControl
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
            this.lblSeconds = new Quest.Toad.Controls.ToadLabel();
            this.tseSeconds = new Quest.Toad.Controls.ToadSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tseSeconds.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSeconds
            // 
            this.lblSeconds.AutoSize = true;
            this.lblSeconds.Location = new System.Drawing.Point(11, 15);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(143, 13);
            this.lblSeconds.TabIndex = 10;
            this.lblSeconds.Text = "Number of seconds to pause";
            this.lblSeconds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tseSeconds
            // 
            this.tseSeconds.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.tseSeconds.Location = new System.Drawing.Point(160, 12);
            this.tseSeconds.Name = "tseSeconds";
            this.tseSeconds.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.tseSeconds.Properties.EditValueChangedDelay = 1000;
            this.tseSeconds.Properties.IsFloatValue = false;
            this.tseSeconds.Properties.Mask.EditMask = "\\d+";
            this.tseSeconds.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tseSeconds.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tseSeconds.Size = new System.Drawing.Size(79, 20);
            this.tseSeconds.TabIndex = 12;
            this.tseSeconds.EditValueChanged += new System.EventHandler(this.tseSeconds_EditValueChanged);
            this.tseSeconds.Leave += new System.EventHandler(this.tseSeconds_EditValueChanged);
            // 
            // PauseEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tseSeconds);
            this.Controls.Add(this.lblSeconds);
            this.Name = "PauseEntryControl";
            this.Size = new System.Drawing.Size(336, 98);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tseSeconds.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Quest.Toad.Controls.ToadLabel lblSeconds;
        private Quest.Toad.Controls.ToadSpinEdit tseSeconds;
    }
}
