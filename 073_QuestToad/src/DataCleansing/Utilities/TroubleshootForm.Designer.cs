using DevExpress.XtraEditors;
namespace Quest.Toad.DataCleansing.Utilities
{
    partial class TroubleshootForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TroubleshootControl = new Quest.Toad.DataCleansing.Utilities.TroubleshootControl();
			ErrorControl = new Quest.Toad.DataCleansing.Utilities.TroubleshootControl();
            simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // TroubleshootControl
            //
            this.helpTopicProvider.SetHelpFile(this.TroubleshootControl, "");
            this.helpTopicProvider.SetHelpTopic(this.TroubleshootControl, "");
            this.TroubleshootControl.Location = new System.Drawing.Point(249, 0);
            this.TroubleshootControl.Name = "TroubleshootControl";
            this.TroubleshootControl.Size = new System.Drawing.Size(259, 174);
            this.TroubleshootControl.TabIndex = 1;
            // 
            // ErrorControl
            // 
            this.helpTopicProvider.SetHelpFile(ErrorControl, "");
            this.helpTopicProvider.SetHelpTopic(ErrorControl, "");
            ErrorControl.Location = new System.Drawing.Point(0, 0);
            ErrorControl.Name = "ErrorControl";
            ErrorControl.Size = new System.Drawing.Size(243, 174);
            ErrorControl.TabIndex = 0;
            //
            // simpleButton1
            //
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImages(this.simpleButton1, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButton1, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButton1, "");
            this.simpleButton1.Location = new System.Drawing.Point(421, 180);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 23);
            this.simpleButton1.TabIndex = 2;
            this.simpleButton1.Text = "OK";
            // 
            // TroubleshootForm
            // 
			
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 209);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.TroubleshootControl);
            this.Controls.Add(ErrorControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "TroubleshootForm";
            this.Text = "Error in Executing Rule";
            this.ResumeLayout(false);
		}
		#endregion
		private Quest.Toad.DataCleansing.Utilities.TroubleshootControl ErrorControl;
        private Quest.Toad.DataCleansing.Utilities.TroubleshootControl TroubleshootControl;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
