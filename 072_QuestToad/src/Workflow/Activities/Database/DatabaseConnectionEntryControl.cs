/*
 * Lets a user pick the connection for a DatabaseConnectionActivity with a combo box.
 * LoadActivityValues hands the current activity to the combo box. The combo box's connChanged
 * event, subscribed in the constructor, passes a newly chosen connection back through
 * UpdateActivity. UpdateValidationErrors shows validation errors numbered 100 beside the combo
 * box.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    public class DatabaseConnectionEntryControl : BaseEntryControl
    {
        private IContainer components = null;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
        private Quest.Toad.Controls.ToadLabel toadLabel1;
        private DatabaseConnectionComboBox cmbDBConnection;

        public DatabaseConnectionEntryControl()
        {
            InitializeComponent();
            this.cmbDBConnection.connChanged += new ConnectionChanged(ConnChanged);
        }

        public override void LoadActivityValues()
        {
            this.cmbDBConnection.CurrentActivity = CurrentActivity;
        }
        private void ConnChanged(ConnectionDescription connDesc)
        {
            // Detaching the handler during the update keeps it from re-entering itself if writing
            // the property makes the combo box raise connChanged again. It is reattached
            // afterwards.
            cmbDBConnection.connChanged -= new ConnectionChanged(ConnChanged);
            // The check compares references, so reselecting the same instance skips the update.
            // The cast assumes CurrentActivity is a DatabaseConnectionActivity.
            if (!ReferenceEquals(connDesc, ((DatabaseConnectionActivity)CurrentActivity).Connection))
                UpdateActivity(GetPropertyDescriptor("Connection"), connDesc);
            cmbDBConnection.connChanged += new ConnectionChanged(ConnChanged);
        }

        /// <summary>
        /// Validate user input
        /// </summary>
        public override void UpdateValidationErrors(System.Workflow.ComponentModel.Compiler.ValidationErrorCollection errors)
        {
            List<string> c1 = new List<string>();
            foreach (System.Workflow.ComponentModel.Compiler.ValidationError err in errors)
            {
                // Only error number 100 is collected. When no error matches, an empty list still
                // goes to SetControlErrors.
                if (err.ErrorNumber == 100)
                {
                    c1.Add(err.ErrorText);
                }
            }
            SetControlErrors(c1, this.cmbDBConnection);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when disposing is true and it has been assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            this.cmbDBConnection = new DatabaseConnectionComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // popupContainerControl1
            // 
            this.popupContainerControl1.Location = new System.Drawing.Point(18, 23);
            this.popupContainerControl1.Name = "popupContainerControl1";
            this.popupContainerControl1.Size = new System.Drawing.Size(348, 249);
            this.popupContainerControl1.TabIndex = 17;
            // 
            // toadLabel1
            // 
            this.toadLabel1.AutoSize = true;
            this.toadLabel1.Location = new System.Drawing.Point(13, 14);
            this.toadLabel1.Name = "toadLabel1";
            this.toadLabel1.Size = new System.Drawing.Size(164, 13);
            this.toadLabel1.TabIndex = 18;
            this.toadLabel1.Text = "Connection to be used by activity";
            this.toadLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDBConnection
            // 
            this.cmbDBConnection.BackColor = System.Drawing.SystemColors.Control;
            this.cmbDBConnection.Connection = null;
            this.cmbDBConnection.CurrentActivity = null;
            this.cmbDBConnection.Location = new System.Drawing.Point(13, 33);
            this.cmbDBConnection.Name = "cmbDBConnection";
            this.cmbDBConnection.Size = new System.Drawing.Size(384, 22);
            this.cmbDBConnection.TabIndex = 1;
            // 
            // DatabaseConnectionEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbDBConnection);
            this.Controls.Add(this.toadLabel1);
            this.Name = "DatabaseConnectionEntryControl";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
