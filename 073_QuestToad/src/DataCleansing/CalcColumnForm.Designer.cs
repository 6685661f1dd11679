using Quest.Toad.Gui;

namespace Quest.Toad.DataCleansing {
    public class CalcColumnForm : BaseDialogForm {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.okayButton = new DevExpress.XtraEditors.SimpleButton();
            this.deleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.dataCleansingAddColumnControl1 = new Quest.Toad.DataCleansing.DataCleansingAddColumnControl();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // okayButton
            // 
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImages(this.okayButton, null);
            this.helpTopicProvider.SetHelpFile(this.okayButton, "");
            this.helpTopicProvider.SetHelpTopic(this.okayButton, "");
            this.okayButton.Location = new System.Drawing.Point(610, 332);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(81, 20);
            this.okayButton.TabIndex = 19;
            this.okayButton.Text = "OK";
            // 
            // deleteButton
            // 
            this.deleteButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.globalImageListManager.SetGlobalImages(this.deleteButton, null);
            this.helpTopicProvider.SetHelpFile(this.deleteButton, "");
            this.helpTopicProvider.SetHelpTopic(this.deleteButton, "");
            this.deleteButton.Location = new System.Drawing.Point(436, 332);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(81, 20);
            this.deleteButton.TabIndex = 21;
            this.deleteButton.Text = "Delete";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.cancelButton, null);
            this.helpTopicProvider.SetHelpFile(this.cancelButton, "");
            this.helpTopicProvider.SetHelpTopic(this.cancelButton, "");
            this.cancelButton.Location = new System.Drawing.Point(523, 332);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(81, 20);
            this.cancelButton.TabIndex = 20;
            this.cancelButton.Text = "Cancel";
            // 
            // dataCleansingAddColumnControl1
            // 
            this.dataCleansingAddColumnControl1.ColumnExpression = "";
            this.dataCleansingAddColumnControl1.ColumnName = "";
            this.dataCleansingAddColumnControl1.DataView = null;
            this.dataCleansingAddColumnControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCleansingAddColumnControl1.Fields = null;
            this.helpTopicProvider.SetHelpFile(this.dataCleansingAddColumnControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingAddColumnControl1, "");
            this.dataCleansingAddColumnControl1.Location = new System.Drawing.Point(0, 0);
            this.dataCleansingAddColumnControl1.Name = "dataCleansingAddColumnControl1";
            this.dataCleansingAddColumnControl1.Size = new System.Drawing.Size(703, 364);
            this.dataCleansingAddColumnControl1.TabIndex = 17;
            // 
            // CalcColumnForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(703, 364);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.dataCleansingAddColumnControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "CalcColumnForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Calculate Column";
            this.Load += new System.EventHandler(this.CalcColumnForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private DataCleansingAddColumnControl dataCleansingAddColumnControl1;

        public CleansingAction Option
        {
            get
            {
                return dataCleansingAddColumnControl1.GetCleansingAction();
            }
            set
            {
                dataCleansingAddColumnControl1.ColumnName = ((System.Collections.Generic.List<string>)value.Options)[0];
                dataCleansingAddColumnControl1.ColumnExpression = ((System.Collections.Generic.List<string>)value.Options)[1];
            }
        }

        public CalcColumnForm()
        {
            InitializeComponent();
        }        

        public DevExpress.XtraGrid.Views.Base.ColumnView DataView
        {
            get
            {
                return this.dataCleansingAddColumnControl1.DataView;
            }
            set
            {
                this.dataCleansingAddColumnControl1.DataView = value;
            }
        }

        public Quest.FastData.FastColumnCollection Fields
        {
            set
            {
                this.dataCleansingAddColumnControl1.Fields = value;
            }
            get { return this.dataCleansingAddColumnControl1.Fields; }
        }

        public string ColumnName
        {
            set
            {
                this.dataCleansingAddColumnControl1.ColumnName = value;
            }
            get
            {
                return this.dataCleansingAddColumnControl1.ColumnName;
            }
        }

        private void CalcColumnForm_Load(object sender, System.EventArgs e) {

        }

        		private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton deleteButton;
        private DevExpress.XtraEditors.SimpleButton okayButton;
    }
}
