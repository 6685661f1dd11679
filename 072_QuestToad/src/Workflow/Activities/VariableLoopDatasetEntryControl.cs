/*
 * Provides the editing panel for a VariableLoopDatasetActivity: a text box for the dataset
 * variable, a combo of visible SQL-type automation variables, an embedded SQL editor with a
 * connection picker, and a row-count variable box. LoadActivityValues copies the current activity
 * into these controls. Each control's change handler then writes edits back with UpdateActivity,
 * naming the property to set and writing only when the new value differs. UpdateValidationErrors
 * sorts validator errors by number and shows them on the matching editors. CurrentActivity must be
 * a VariableLoopDatasetActivity with at least one entry in Variables.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.Workflow.Activities
{
	public class VariableLoopDatasetEntryControl : BaseEntryControl
	{
		private IContainer components = null;
		private Quest.Toad.Controls.ToadLabel tlblSelectDatasetVar;
		private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
		private BaseSQLEntryControl baseSQLEntryControl11;
		private Quest.Toad.Controls.ToadLabel tlblRowCountVarNameLabel;
		private DevExpress.XtraEditors.TextEdit teRowCountVar;
		private Quest.Toad.Controls.ToadLabel tlblDatasetVarName;
		private DevExpress.XtraEditors.TextEdit teDatasetVar;
		private Quest.Toad.Controls.ToadLabel tlblConnection;
		private Quest.Toad.Controls.ToadLabel tlblSQLFile;
		private Quest.Toad.Controls.ToadLabel tlblSQLScript;
		private DevExpress.XtraEditors.ComboBoxEdit cmbeDatasetIndex;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
			this.tlblSelectDatasetVar = new Quest.Toad.Controls.ToadLabel();
			this.baseSQLEntryControl11 = new Quest.Toad.Workflow.Activities.BaseSQLEntryControl();
			this.tlblRowCountVarNameLabel = new Quest.Toad.Controls.ToadLabel();
			this.teRowCountVar = new DevExpress.XtraEditors.TextEdit();
			this.tlblDatasetVarName = new Quest.Toad.Controls.ToadLabel();
			this.teDatasetVar = new DevExpress.XtraEditors.TextEdit();
			this.tlblConnection = new Quest.Toad.Controls.ToadLabel();
			this.tlblSQLFile = new Quest.Toad.Controls.ToadLabel();
			this.tlblSQLScript = new Quest.Toad.Controls.ToadLabel();
			this.cmbeDatasetIndex = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teRowCountVar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teDatasetVar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeDatasetIndex.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// popupContainerControl1
			// 
			this.popupContainerControl1.Location = new System.Drawing.Point(52, 7);
			this.popupContainerControl1.Name = "popupContainerControl1";
			this.popupContainerControl1.Size = new System.Drawing.Size(319, 211);
			this.popupContainerControl1.TabIndex = 0;
			// 
			// tlblSelectDatasetVar
			// 
			this.tlblSelectDatasetVar.AutoSize = true;
			this.tlblSelectDatasetVar.Location = new System.Drawing.Point(342, 19);
			this.tlblSelectDatasetVar.Name = "tlblSelectDatasetVar";
			this.tlblSelectDatasetVar.Size = new System.Drawing.Size(118, 13);
			this.tlblSelectDatasetVar.TabIndex = 12;
			this.tlblSelectDatasetVar.Text = "Select dataset variable:";
			this.tlblSelectDatasetVar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// baseSQLEntryControl11
			// 
			this.baseSQLEntryControl11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.baseSQLEntryControl11.Interval = 0;
			this.baseSQLEntryControl11.Location = new System.Drawing.Point(119, 41);
			this.baseSQLEntryControl11.Name = "baseSQLEntryControl11";
			this.baseSQLEntryControl11.Size = new System.Drawing.Size(532, 133);
			this.baseSQLEntryControl11.TabIndex = 3;
			// 
			// tlblRowCountVarNameLabel
			// 
			this.tlblRowCountVarNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.tlblRowCountVarNameLabel.AutoSize = true;
			this.tlblRowCountVarNameLabel.Location = new System.Drawing.Point(13, 184);
			this.tlblRowCountVarNameLabel.Name = "tlblRowCountVarNameLabel";
			this.tlblRowCountVarNameLabel.Size = new System.Drawing.Size(100, 13);
			this.tlblRowCountVarNameLabel.TabIndex = 13;
			this.tlblRowCountVarNameLabel.Text = "RowCount variable:";
			this.tlblRowCountVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// teRowCountVar
			// 
			this.teRowCountVar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.teRowCountVar.Location = new System.Drawing.Point(119, 180);
			this.teRowCountVar.Name = "teRowCountVar";
			this.teRowCountVar.Properties.EditValueChangedDelay = 1000;
			this.teRowCountVar.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Delayed;
			this.teRowCountVar.Size = new System.Drawing.Size(200, 20);
			this.teRowCountVar.TabIndex = 4;
			this.teRowCountVar.EditValueChanged += new System.EventHandler(this.teRowCountVar_EditValueChanged);
			this.teRowCountVar.Leave += new System.EventHandler(this.teRowCountVar_EditValueChanged);
			// 
			// tlblDatasetVarName
			// 
			this.tlblDatasetVarName.AutoSize = true;
			this.tlblDatasetVarName.Location = new System.Drawing.Point(13, 19);
			this.tlblDatasetVarName.Name = "tlblDatasetVarName";
			this.tlblDatasetVarName.Size = new System.Drawing.Size(87, 13);
			this.tlblDatasetVarName.TabIndex = 14;
			this.tlblDatasetVarName.Text = "Dataset variable:";
			this.tlblDatasetVarName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// teDatasetVar
			// 
			this.teDatasetVar.Location = new System.Drawing.Point(119, 15);
			this.teDatasetVar.Name = "teDatasetVar";
			this.teDatasetVar.Properties.EditValueChangedDelay = 1000;
			this.teDatasetVar.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Delayed;
			this.teDatasetVar.Size = new System.Drawing.Size(200, 20);
			this.teDatasetVar.TabIndex = 1;
			this.teDatasetVar.EditValueChanged += new System.EventHandler(this.teDatasetVar_EditValueChanged);
			// 
			// tlblConnection
			// 
			this.tlblConnection.AutoSize = true;
			this.tlblConnection.Location = new System.Drawing.Point(13, 45);
			this.tlblConnection.Name = "tlblConnection";
			this.tlblConnection.Size = new System.Drawing.Size(64, 13);
			this.tlblConnection.TabIndex = 16;
			this.tlblConnection.Text = "Connection:";
			this.tlblConnection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tlblSQLFile
			// 
			this.tlblSQLFile.AutoSize = true;
			this.tlblSQLFile.Location = new System.Drawing.Point(13, 72);
			this.tlblSQLFile.Name = "tlblSQLFile";
			this.tlblSQLFile.Size = new System.Drawing.Size(75, 13);
			this.tlblSQLFile.TabIndex = 17;
			this.tlblSQLFile.Text = "SQL script file:";
			this.tlblSQLFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tlblSQLScript
			// 
			this.tlblSQLScript.AutoSize = true;
			this.tlblSQLScript.Location = new System.Drawing.Point(13, 123);
			this.tlblSQLScript.Name = "tlblSQLScript";
			this.tlblSQLScript.Size = new System.Drawing.Size(61, 13);
			this.tlblSQLScript.TabIndex = 18;
			this.tlblSQLScript.Text = "SQL Script:";
			this.tlblSQLScript.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbeDatasetIndex
			// 
			this.cmbeDatasetIndex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbeDatasetIndex.Location = new System.Drawing.Point(466, 16);
			this.cmbeDatasetIndex.Name = "cmbeDatasetIndex";
			this.cmbeDatasetIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbeDatasetIndex.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cmbeDatasetIndex.Size = new System.Drawing.Size(185, 20);
			this.cmbeDatasetIndex.TabIndex = 19;
			this.cmbeDatasetIndex.SelectedIndexChanged += new System.EventHandler(this.cmbeDatasetIndex_SelectedIndexChanged);
			this.cmbeDatasetIndex.Enter += new System.EventHandler(this.cmbeDatasetIndex_Enter);
			// 
			// VariableLoopDatasetEntryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmbeDatasetIndex);
			this.Controls.Add(this.tlblSQLScript);
			this.Controls.Add(this.tlblSQLFile);
			this.Controls.Add(this.tlblConnection);
			this.Controls.Add(this.teDatasetVar);
			this.Controls.Add(this.tlblDatasetVarName);
			this.Controls.Add(this.teRowCountVar);
			this.Controls.Add(this.tlblRowCountVarNameLabel);
			this.Controls.Add(this.tlblSelectDatasetVar);
			this.Controls.Add(this.baseSQLEntryControl11);
			this.Name = "VariableLoopDatasetEntryControl";
			this.Size = new System.Drawing.Size(678, 205);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDatasetVar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeDatasetIndex.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The embedded SQL editor reports SQL and connection edits through these two events; the
		/// option to link a SQL file is hidden in this panel.
		/// </summary>
		public VariableLoopDatasetEntryControl()
		{
			InitializeComponent();
			baseSQLEntryControl11.SQLWasChanged += new SQLChanged(UpdateSQL);
			baseSQLEntryControl11.connChanged += new ConnectionChanged(ConnChanged);
			baseSQLEntryControl11.ShowLinkSQLFile = false;
		}

		/// <summary>
		/// Each control's change handler is detached while its value is copied in from the
		/// activity, so loading never writes back through UpdateActivity.
		/// </summary>
		public override void LoadActivityValues()
		{
			teDatasetVar.EditValueChanged -= new System.EventHandler(this.teDatasetVar_EditValueChanged);
			teDatasetVar.Text = ((VariableLoopDatasetActivity)CurrentActivity).DataTable;
			teDatasetVar.EditValueChanged += new System.EventHandler(this.teDatasetVar_EditValueChanged);
			cmbeDatasetIndex.SelectedIndexChanged -= new System.EventHandler(cmbeDatasetIndex_SelectedIndexChanged);
			cmbeDatasetIndex.Properties.Items.Clear();
            #region Get available variables from AutomationVariable.
            Activity act = CurrentActivity;
            // Only automation variables of type Sql that are visible from this activity are
            // offered.
            IEnumerable<VariableDescription> varList=BindVariableCheck.GetVisibleAutomationVars(act, new VarType[] { VarType.Sql }, -1);
            // Add to combobox.
            foreach(var v in varList)
            {
                cmbeDatasetIndex.Properties.Items.Add(v.Variable_Name);
            }
            #endregion
			// IndexOf returns -1 when the saved DatasetIndex is not among the listed names; in
			// that case the first name is chosen if the list has any entries.
			cmbeDatasetIndex.SelectedIndex = cmbeDatasetIndex.Properties.Items.IndexOf(((VariableLoopDatasetActivity)CurrentActivity).DatasetIndex);
			if (cmbeDatasetIndex.SelectedIndex == -1 && cmbeDatasetIndex.Properties.Items.Count > 0)
			{
				cmbeDatasetIndex.SelectedIndex = 0;
			}
			// On load, the SQL editor is enabled only when the first listed variable is selected;
			// with an empty list the index stays -1 and the editor is disabled.
			if (cmbeDatasetIndex.SelectedIndex == 0)
			{
				baseSQLEntryControl11.Enabled = true;
			}
			else
			{
				baseSQLEntryControl11.Enabled = false;
			}
			cmbeDatasetIndex.SelectedIndexChanged += new System.EventHandler(cmbeDatasetIndex_SelectedIndexChanged);
			baseSQLEntryControl11.SQLWasChanged -= new SQLChanged(UpdateSQL);
			// Interval is 0 while the stored SQL is assigned and is set back to 1000 afterward,
			// with SQLWasChanged detached throughout, so loading does not report the SQL as an
			// edit.
			baseSQLEntryControl11.Interval = 0;
			baseSQLEntryControl11.Sql = ((VariableLoopDatasetActivity)CurrentActivity).Sql;
			baseSQLEntryControl11.Interval = 1000;
			baseSQLEntryControl11.SQLWasChanged += new SQLChanged(UpdateSQL);
			baseSQLEntryControl11.connChanged -= new ConnectionChanged(ConnChanged);
			// Connections are read from the first entry in Variables. A missing one is filled from
			// Helpers.DetermineConnection and written straight onto the activity, not through
			// UpdateActivity.
			ConnectionDescription cd = ((VariableLoopDatasetActivity)CurrentActivity).Variables[0].ConnectDesc;
			if (cd == null)
			{
				cd = ((VariableLoopDatasetActivity)CurrentActivity).Variables[0].ConnectDesc = Helpers.DetermineConnection();
			}
			baseSQLEntryControl11.ConnDesc = cd;
			baseSQLEntryControl11.connChanged += new ConnectionChanged(ConnChanged);
			teRowCountVar.EditValueChanged -= new System.EventHandler(this.teRowCountVar_EditValueChanged);
			teRowCountVar.Text = ((VariableLoopDatasetActivity)CurrentActivity).RowCountVar;
			teRowCountVar.EditValueChanged += new System.EventHandler(this.teRowCountVar_EditValueChanged);
		}

		/// <summary>
		/// Trims the text and writes DataTable only when it differs from the stored value; a null
		/// stored value always counts as different.
		/// </summary>
		private void teDatasetVar_EditValueChanged(object sender, System.EventArgs e)
		{
			string newValue = teDatasetVar.Text.Trim();
			if (!newValue.Equals(((VariableLoopDatasetActivity)CurrentActivity).DataTable))
			{
				UpdateActivity(GetPropertyDescriptor("DataTable"), newValue);
			}
		}

		/// <summary>
		/// Rebuilds the list each time the combo gets focus, so variables added elsewhere since
		/// loading appear.
		/// </summary>
		private void cmbeDatasetIndex_Enter(object sender, System.EventArgs e)
		{
			cmbeDatasetIndex.Properties.Items.Clear();
            #region Get available variables from AutomationVariable.
            
            Activity act = CurrentActivity;
            IEnumerable<VariableDescription> varList = BindVariableCheck.GetVisibleAutomationVars(act, new VarType[] { VarType.Sql }, -1);
            // Add to combobox.
            foreach (var v in varList)
            {
                cmbeDatasetIndex.Properties.Items.Add(v.Variable_Name);
            }
            #endregion
		}

		/// <summary>
		/// Here the SQL editor is enabled only when the chosen name equals the activity's
		/// DataTable. DatasetIndex is then written if the name changed.
		/// </summary>
		private void cmbeDatasetIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cmbeDatasetIndex.Text.Equals(((VariableLoopDatasetActivity)CurrentActivity).DataTable))
			{
				baseSQLEntryControl11.Enabled = true;
			}
			else
			{
				baseSQLEntryControl11.Enabled = false;
			}
			string newValue = cmbeDatasetIndex.Text;
			if (!newValue.Equals(((VariableLoopDatasetActivity)CurrentActivity).DatasetIndex))
			{
				UpdateActivity(GetPropertyDescriptor("DatasetIndex"), newValue);
			}
		}

		private void UpdateSQL(string sql)
		{
			if (!((VariableLoopDatasetActivity)CurrentActivity).Sql.Equals(sql))
			{
				UpdateActivity(GetPropertyDescriptor("Sql"), sql);
			}
		}

		/// <summary>
		/// A connection is written only when it differs from the one on the first entry in
		/// Variables.
		/// </summary>
		private void ConnChanged(ConnectionDescription connDesc)
		{
			if (connDesc != ((VariableLoopDatasetActivity)CurrentActivity).Variables[0].ConnectDesc)
			{
				UpdateActivity(GetPropertyDescriptor("ConnectDesc"), connDesc);
			}
		}

		/// <summary>
		/// Also wired to Leave in InitializeComponent, so leaving the box commits the trimmed text
		/// without waiting for the 1000 ms delayed EditValueChanged.
		/// </summary>
		private void teRowCountVar_EditValueChanged(object sender, System.EventArgs e)
		{
			string newValue = teRowCountVar.Text.Trim();
			if (!newValue.Equals(((VariableLoopDatasetActivity)CurrentActivity).RowCountVar))
			{
				UpdateActivity(GetPropertyDescriptor("RowCountVar"), newValue);
			}
		}

		/// <summary>
		/// Sorts errors by number: 40 into the variable-name list, 50 into connections, 230 and 270
		/// into row count, and 100, 150 and all other numbers into the table list.
		/// </summary>
		public override void UpdateValidationErrors(System.Workflow.ComponentModel.Compiler.ValidationErrorCollection errors)
		{
			List<string> connErrors = new List<string>();
			List<string> varnameErrors = new List<string>();
			List<string> tableErrors = new List<string>();
			List<string> rowcountErrors = new List<string>();
			foreach (ValidationError ve in errors)
			{
				switch (ve.ErrorNumber)
				{
					case 40:
						varnameErrors.Add(ve.ErrorText);
						break;
					case 50:
						connErrors.Add(ve.ErrorText);
						break;
					case 100:
					case 150:
						tableErrors.Add(ve.ErrorText);
						break;
					case 230:
					case 270:
						rowcountErrors.Add(ve.ErrorText);
						break;
					default:
						tableErrors.Add(ve.ErrorText);
						break;
				}
			}
			// Number 40 texts are shown on the dataset variable box.
			SetControlErrors(varnameErrors, teDatasetVar);
			// Connection texts (50) are shown on the row-count box, and row-count texts (230, 270)
			// are shown on the dataset combo.
			SetControlErrors(connErrors, teRowCountVar);
			SetControlErrors(rowcountErrors, cmbeDatasetIndex);
		}
	}
}
