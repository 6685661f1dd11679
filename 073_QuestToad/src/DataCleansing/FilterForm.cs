/*
 * A modal dialog that fills its client area with a DataCleansingFilterDataControl and closes
 * through three buttons that return OK, Abort (Delete) or Cancel as the DialogResult. Callers pass
 * Grid and Connection straight through to the inner control, then read or write the cleansing
 * action through Option.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Util;
using Quest.Toad.Gui;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.Data.Filtering;

namespace Quest.Toad.DataCleansing {
	public class FilterForm : BaseDialogForm {
		private System.ComponentModel.IContainer components;
		private SimpleButton okayButton;
		private DataCleansingFilterDataControl dataCleansingFilterDataControl1;
		private SimpleButton deleteButton;
		private SimpleButton cancelButton;

		public CleansingAction Option {
			get { 
				return dataCleansingFilterDataControl1.GetCleansingAction();
			}
			set {
				OperandValue[] values;
				// Options must hold criteria text. A null value, or Options of another type,
				// throws before any parsing happens.
				dataCleansingFilterDataControl1.FilterEditor.FilterCriteria = CriteriaOperator.Parse((String)value.Options, out values);
			}
		}
		
		public FilterForm()	{
			InitializeComponent();
		}

		public DevExpress.XtraGrid.GridControl Grid {
			set { dataCleansingFilterDataControl1.Grid = value; }
		}

		public Quest.Toad.Db.IConnection Connection {
			set { dataCleansingFilterDataControl1.Connection = value; }
		}
		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		private void InitializeComponent() {			
			this.okayButton = new DevExpress.XtraEditors.SimpleButton();
			this.dataCleansingFilterDataControl1 = new DataCleansingFilterDataControl();
			this.deleteButton = new DevExpress.XtraEditors.SimpleButton();
			this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// okayButton
			// 
			this.globalImageListManager.SetGlobalImages(this.okayButton, null);
			this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpTopicProvider.SetHelpFile(this.okayButton, "");
			this.helpTopicProvider.SetHelpTopic(this.okayButton, "");
			this.okayButton.Location = new System.Drawing.Point(388, 234);
			this.okayButton.Name = "okayButton";
			this.okayButton.Size = new System.Drawing.Size(82, 19);
			this.okayButton.TabIndex = 16;
			this.okayButton.Text = "OK";
			// 
			// dataCleansingFilterDataControl1
			// 
			this.dataCleansingFilterDataControl1.DataView = null;
			this.dataCleansingFilterDataControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpTopicProvider.SetHelpFile(this.dataCleansingFilterDataControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.dataCleansingFilterDataControl1, "");
			this.dataCleansingFilterDataControl1.Location = new System.Drawing.Point(0, 0);
			this.dataCleansingFilterDataControl1.Name = "dataCleansingFilterDataControl1";
			this.dataCleansingFilterDataControl1.Size = new System.Drawing.Size(482, 264);
			this.dataCleansingFilterDataControl1.TabIndex = 17;
			// 
			// deleteButton
			// 
			this.globalImageListManager.SetGlobalImages(this.deleteButton, null);
			this.deleteButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.helpTopicProvider.SetHelpFile(this.deleteButton, "");
			this.helpTopicProvider.SetHelpTopic(this.deleteButton, "");
			this.deleteButton.Location = new System.Drawing.Point(214, 233);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(81, 20);
			this.deleteButton.TabIndex = 20;
			this.deleteButton.Text = "Delete";
			// 
			// cancelButton
			// 
			this.globalImageListManager.SetGlobalImages(this.cancelButton, null);
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpTopicProvider.SetHelpFile(this.cancelButton, "");
			this.helpTopicProvider.SetHelpTopic(this.cancelButton, "");
			this.cancelButton.Location = new System.Drawing.Point(301, 233);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(81, 20);
			this.cancelButton.TabIndex = 19;
			this.cancelButton.Text = "Cancel";
			// 
			// FilterForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(482, 264);
			this.Controls.Add(this.okayButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.dataCleansingFilterDataControl1);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "FilterForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Filter Data";
			this.ResumeLayout(false);

		}
	}
}
