/*
 * A designer panel edits an activity that exports a query result to a file. It holds a nested SQL
 * editor for the query and connection, a row-count variable name, an export type chosen with three
 * grouped toggle buttons, an export file name, a suffix and an overwrite flag. LoadActivityValues
 * copies the activity's properties into the controls. Each control's change handler writes its
 * value back through UpdateActivity with the matching property descriptor. Going the other way,
 * UpdateValidationErrors places validation messages beside the control for the property they name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Util;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
	//========================================================
	public class SelectToExcelEntryControl : BaseEntryControl
	{
		//========================================================
		public SelectToExcelEntryControl()
		{
			InitializeComponent();
			// Connection changes made in the nested SQL editor reach the activity only through
			// this subscription.
			baseSQLEntryControl1.connChanged += new ConnectionChanged(ConnChanged);
		}

		//========================================================
		public override void LoadActivityValues()
		{
			// The nested editor gets the activity first, so it shows the query and connection of
			// the same activity as the rest of the panel.
			this.baseSQLEntryControl1.CurrentActivity = this.CurrentActivity;

			// Each handler is detached while its control is filled and reattached afterwards.
			// Otherwise setting the control would raise its change event and write the loaded
			// value straight back to the activity.
			this.teRowCountVarName.EditValueChanged -= new System.EventHandler(this.teRowCountVarName_EditValueChanged);
			this.teRowCountVarName.Text = ((SelectToExcelActivity)(CurrentActivity)).RowCountVar;
			this.teRowCountVarName.EditValueChanged += new System.EventHandler(this.teRowCountVarName_EditValueChanged);

			this.cbtnExcel.CheckedChanged -= new System.EventHandler(this.cbtnExcel_CheckedChanged);
			this.cbtnCSV.CheckedChanged -= new System.EventHandler(this.cbtnCSV_CheckedChanged);
			this.cbtnHTML.CheckedChanged -= new System.EventHandler(this.cbtnHTML_CheckedChanged);
			// A FileType outside these three cases leaves every type button as it was.
			switch (((SelectToExcelActivity)(CurrentActivity)).FileType)
			{
				case Quest.Toad.Automation.FileTypes.CommaSeperatedValues:
					this.cbtnCSV.Checked = true;
					break;

				case Quest.Toad.Automation.FileTypes.ExcelFile:
					this.cbtnExcel.Checked = true;
					break;

				case Quest.Toad.Automation.FileTypes.HtmlTable:
					this.cbtnHTML.Checked = true;
					break;
			}
			this.cbtnHTML.CheckedChanged += new System.EventHandler(this.cbtnHTML_CheckedChanged);
			this.cbtnCSV.CheckedChanged += new System.EventHandler(this.cbtnCSV_CheckedChanged);
			this.cbtnExcel.CheckedChanged += new System.EventHandler(this.cbtnExcel_CheckedChanged);

			this.beExportFile.EditValueChanged -= new EventHandler(beExportFile_EditValueChanged);
			this.beExportFile.Text = this.beExportFile.ToolTip = ((SelectToExcelActivity)(CurrentActivity)).ExcelFileName;
			this.beExportFile.EditValueChanged += new EventHandler(beExportFile_EditValueChanged);

			this.cmbsSuffix.Activity = this.CurrentActivity;

			this.chkeOverwrite.CheckedChanged -= new System.EventHandler(this.chkeOverwrite_CheckedChanged);
			this.chkeOverwrite.Checked = ((SelectToExcelActivity)(CurrentActivity)).Overwrite;
			this.chkeOverwrite.CheckedChanged += new System.EventHandler(this.chkeOverwrite_CheckedChanged);
		}

		//========================================================
		private void ConnChanged(ConnectionDescription connDesc)
		{
			// The handler unhooks itself while it updates the activity, so a connection change
			// raised again during UpdateActivity does not re-enter it. It also skips the update
			// when the description equals the stored one under !=.
			baseSQLEntryControl1.connChanged -= new ConnectionChanged(ConnChanged);
			if (connDesc != ((SelectToExcelActivity)(this.CurrentActivity)).ConnectionDescription)
			{
				this.UpdateActivity(GetPropertyDescriptor("ConnectionDescription"), connDesc);
			}
			baseSQLEntryControl1.connChanged += new ConnectionChanged(ConnChanged);
		}

		//========================================================
		private void teRowCountVarName_EditValueChanged(object sender, System.EventArgs e)
		{
			// The text is trimmed before it is compared, so "  Rows " is stored as "Rows". A value
			// that differs only in surrounding spaces causes no update. This handler also runs on
			// Leave, so it fires on losing focus without waiting for the buffered delay.
			string txt = this.teRowCountVarName.Text.Trim();
			if (!txt.Equals(((SelectToExcelActivity)(this.CurrentActivity)).RowCountVar))
			{
				this.UpdateActivity(GetPropertyDescriptor("RowCountVar"), txt);
			}
		}

		//========================================================
		private void cbtnExcel_CheckedChanged(object sender, System.EventArgs e)
		{
			// Fires for both check and uncheck. Only a check writes FileType; on uncheck the
			// handler of the newly checked button records its own type.
			if (this.cbtnExcel.Checked)
				this.UpdateActivity(GetPropertyDescriptor("FileType"), Quest.Toad.Automation.FileTypes.ExcelFile);
		}

		//========================================================
		private void cbtnCSV_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbtnCSV.Checked)
				this.UpdateActivity(GetPropertyDescriptor("FileType"), Quest.Toad.Automation.FileTypes.CommaSeperatedValues);
		}

		//========================================================
		private void cbtnHTML_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbtnHTML.Checked)
				this.UpdateActivity(GetPropertyDescriptor("FileType"), Quest.Toad.Automation.FileTypes.HtmlTable);
		}

		/// <summary>
		/// Raised when the Export File Edit button is clicked
		/// </summary>
		//===========================================================================
		private void beExportFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The activity is not written here. Assigning Text raises EditValueChanged, and
			// beExportFile_EditValueChanged then stores the name.
			string s = SelectFileEditor.GetFile((SelectToExcelActivity)CurrentActivity, GetPropertyDescriptor("ExcelFileName"), this.beExportFile.Text);
			if (!this.beExportFile.Text.Equals(s))
				this.beExportFile.Text = this.beExportFile.ToolTip = s;
		}

		/// <summary>
		/// Raised when the Export File text has been changed, either manually or by the ExcelFileName Selector
		/// </summary>
		//===========================================================================
		private void beExportFile_EditValueChanged(object sender, System.EventArgs e)
		{
			// ExcelFileName is written only when UpdateTextEditControl returns true for the editor
			// against the stored name.
			if (BaseEntryControl.UpdateTextEditControl(this.beExportFile, ((SelectToExcelActivity)CurrentActivity).ExcelFileName))
				this.UpdateActivity(GetPropertyDescriptor("ExcelFileName"), this.beExportFile.Text);
		}

		//===========================================================================
		private void cmbsSuffix_SuffixChanged(object sender, EventArgs e)
		{
			this.UpdateActivity(GetPropertyDescriptor("Suffix"), this.cmbsSuffix.Suffix);
		}

		//===========================================================================
		private void chkeOverwrite_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateActivity(GetPropertyDescriptor("Overwrite"), this.chkeOverwrite.Checked);
		}

		//===========================================================================
		public override void UpdateValidationErrors(ValidationErrorCollection errors)
		{
			// Errors are sorted into one list per editable property. An error whose PropertyName
			// has no case here, such as the connection, is not shown by this panel.
			System.Collections.Generic.List<string> fileNameErrors = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> exportOptionsErrors = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> suffixErrors = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> rowCountVarNameErrors = new System.Collections.Generic.List<string>();

			foreach (ValidationError err in errors)
			{
				switch (err.PropertyName)
				{
					case "RowCountVar":
						rowCountVarNameErrors.Add(err.ErrorText);
						break;

					case "ExcelFileName":
						fileNameErrors.Add(err.ErrorText);
						break;

					case "ExportOptions":
						exportOptionsErrors.Add(err.ErrorText);
						break;

					case "Suffix":
						suffixErrors.Add(err.ErrorText);
						break;

					default:
						break;
				}
			}
			SetControlErrors(fileNameErrors, this.beExportFile);
			// ExportOptions errors have no control of their own, so they are attached to the HTML
			// type button.
			SetControlErrors(exportOptionsErrors, this.cbtnHTML);
			SetControlErrors(suffixErrors, this.cmbsSuffix);
			SetControlErrors(rowCountVarNameErrors, this.teRowCountVarName);
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		//========================================================
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			this.baseSQLEntryControl1 = new BaseSQLEntryControl();
			this.grpcExportFile = new DevExpress.XtraEditors.GroupControl();
			this.cmbsSuffix = new ComboBoxSuffix();
			this.tlblSuffix = new Quest.Toad.Controls.ToadLabel();
			this.chkeOverwrite = new DevExpress.XtraEditors.CheckEdit();
			this.beExportFile = new DevExpress.XtraEditors.ButtonEdit();
			this.tlblName = new Quest.Toad.Controls.ToadLabel();
			this.cbtnHTML = new DevExpress.XtraEditors.CheckButton();
			this.cbtnCSV = new DevExpress.XtraEditors.CheckButton();
			this.cbtnExcel = new DevExpress.XtraEditors.CheckButton();
			this.tlblType = new Quest.Toad.Controls.ToadLabel();
			this.tlblRowCountVarNameLabel = new Quest.Toad.Controls.ToadLabel();
			this.teRowCountVarName = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpcExportFile)).BeginInit();
			this.grpcExportFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beExportFile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// baseSQLEntryControl1
			// 
			this.baseSQLEntryControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.baseSQLEntryControl1.BackColor = System.Drawing.SystemColors.Control;
			this.baseSQLEntryControl1.CurrentActivity = null;
			this.baseSQLEntryControl1.Location = new System.Drawing.Point(0, 0);
			this.baseSQLEntryControl1.Name = "baseSQLEntryControl1";
			this.baseSQLEntryControl1.Padding = new System.Windows.Forms.Padding(0, 0, 30, 0);
			this.baseSQLEntryControl1.Size = new System.Drawing.Size(372, 199);
			this.baseSQLEntryControl1.Sql = "";
			this.baseSQLEntryControl1.TabIndex = 0;
			// 
			// grpcExportFile
			// 
			this.grpcExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grpcExportFile.Controls.Add(this.cmbsSuffix);
			this.grpcExportFile.Controls.Add(this.tlblSuffix);
			this.grpcExportFile.Controls.Add(this.chkeOverwrite);
			this.grpcExportFile.Controls.Add(this.beExportFile);
			this.grpcExportFile.Controls.Add(this.tlblName);
			this.grpcExportFile.Controls.Add(this.cbtnHTML);
			this.grpcExportFile.Controls.Add(this.cbtnCSV);
			this.grpcExportFile.Controls.Add(this.cbtnExcel);
			this.grpcExportFile.Controls.Add(this.tlblType);
			this.grpcExportFile.Location = new System.Drawing.Point(401, 56);
			this.grpcExportFile.Name = "grpcExportFile";
			this.grpcExportFile.Size = new System.Drawing.Size(373, 143);
			this.grpcExportFile.TabIndex = 3;
			this.grpcExportFile.Text = "Export File";
			// 
			// cmbsSuffix
			// 
			this.cmbsSuffix.AutoSize = true;
			this.cmbsSuffix.Location = new System.Drawing.Point(60, 88);
			this.cmbsSuffix.Name = "cmbsSuffix";
			this.cmbsSuffix.Size = new System.Drawing.Size(287, 23);
			this.cmbsSuffix.TabIndex = 8;
			this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
			// 
			// tlblSuffix
			// 
			this.tlblSuffix.AutoSize = true;
			this.tlblSuffix.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlblSuffix.Location = new System.Drawing.Point(5, 94);
			this.tlblSuffix.Name = "tlblSuffix";
			this.tlblSuffix.Size = new System.Drawing.Size(36, 13);
			this.tlblSuffix.TabIndex = 54;
			this.tlblSuffix.Text = "Suffix:";
			this.tlblSuffix.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// chkeOverwrite
			// 
			this.chkeOverwrite.Location = new System.Drawing.Point(276, 118);
			this.chkeOverwrite.Name = "chkeOverwrite";
			this.chkeOverwrite.Properties.AutoWidth = true;
			this.chkeOverwrite.Properties.Caption = "Overwrite";
			this.chkeOverwrite.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.chkeOverwrite.Size = new System.Drawing.Size(71, 19);
			this.chkeOverwrite.TabIndex = 9;
			this.chkeOverwrite.CheckedChanged += new System.EventHandler(this.chkeOverwrite_CheckedChanged);
			// 
			// beExportFile
			// 
			this.beExportFile.EditValue = "Browse to select export file";
			this.beExportFile.Location = new System.Drawing.Point(60, 62);
			this.beExportFile.Name = "beExportFile";
			this.beExportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Browse to select source file", null, null, true)});
			this.beExportFile.Properties.EditValueChangedDelay = 1000;
			this.beExportFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
			this.beExportFile.Size = new System.Drawing.Size(287, 20);
			this.beExportFile.TabIndex = 7;
			this.beExportFile.ToolTipController = this.toolTipController;
			this.beExportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beExportFile_ButtonClick);
			this.beExportFile.EditValueChanged += new System.EventHandler(this.beExportFile_EditValueChanged);
			// 
			// tlblName
			// 
			this.tlblName.AutoSize = true;
			this.tlblName.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlblName.Location = new System.Drawing.Point(5, 66);
			this.tlblName.Name = "tlblName";
			this.tlblName.Size = new System.Drawing.Size(38, 13);
			this.tlblName.TabIndex = 42;
			this.tlblName.Text = "Name:";
			this.tlblName.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// cbtnHTML
			// 
			this.cbtnHTML.GroupIndex = 1;
			this.cbtnHTML.Location = new System.Drawing.Point(220, 33);
			this.cbtnHTML.Name = "cbtnHTML";
			this.cbtnHTML.Size = new System.Drawing.Size(80, 23);
			this.cbtnHTML.TabIndex = 6;
			this.cbtnHTML.TabStop = false;
			this.cbtnHTML.Text = "&HTML File";
			this.cbtnHTML.CheckedChanged += new System.EventHandler(this.cbtnHTML_CheckedChanged);
			// 
			// cbtnCSV
			// 
			this.cbtnCSV.GroupIndex = 1;
			this.cbtnCSV.Location = new System.Drawing.Point(140, 33);
			this.cbtnCSV.Name = "cbtnCSV";
			this.cbtnCSV.Size = new System.Drawing.Size(80, 23);
			this.cbtnCSV.TabIndex = 5;
			this.cbtnCSV.TabStop = false;
			this.cbtnCSV.Text = "&CSV File";
			this.cbtnCSV.CheckedChanged += new System.EventHandler(this.cbtnCSV_CheckedChanged);
			// 
			// cbtnExcel
			// 
			this.cbtnExcel.GroupIndex = 1;
			this.cbtnExcel.Location = new System.Drawing.Point(60, 33);
			this.cbtnExcel.Name = "cbtnExcel";
			this.cbtnExcel.Size = new System.Drawing.Size(80, 23);
			this.cbtnExcel.TabIndex = 4;
			this.cbtnExcel.TabStop = false;
			this.cbtnExcel.Text = "E&xcel File";
			this.cbtnExcel.CheckedChanged += new System.EventHandler(this.cbtnExcel_CheckedChanged);
			// 
			// tlblType
			// 
			this.tlblType.AutoSize = true;
			this.tlblType.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tlblType.Location = new System.Drawing.Point(5, 38);
			this.tlblType.Name = "tlblType";
			this.tlblType.Size = new System.Drawing.Size(34, 13);
			this.tlblType.TabIndex = 26;
			this.tlblType.Text = "Type:";
			this.tlblType.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// tlblRowCountVarNameLabel
			// 
			this.tlblRowCountVarNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tlblRowCountVarNameLabel.AutoSize = true;
			this.tlblRowCountVarNameLabel.Location = new System.Drawing.Point(406, 35);
			this.tlblRowCountVarNameLabel.Name = "tlblRowCountVarNameLabel";
			this.tlblRowCountVarNameLabel.Size = new System.Drawing.Size(129, 13);
			this.tlblRowCountVarNameLabel.TabIndex = 57;
			this.tlblRowCountVarNameLabel.Text = "RowCount variable name:";
			this.tlblRowCountVarNameLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// teRowCountVarName
			// 
			this.teRowCountVarName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.teRowCountVarName.Location = new System.Drawing.Point(541, 31);
			this.teRowCountVarName.Name = "teRowCountVarName";
			this.teRowCountVarName.Properties.EditValueChangedDelay = 1000;
			this.teRowCountVarName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
			this.teRowCountVarName.Size = new System.Drawing.Size(207, 20);
			this.teRowCountVarName.TabIndex = 2;
			this.teRowCountVarName.EditValueChanged += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
			this.teRowCountVarName.Leave += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
			// 
			// SelectToExcelEntryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.teRowCountVarName);
			this.Controls.Add(this.tlblRowCountVarNameLabel);
			this.Controls.Add(this.grpcExportFile);
			this.Controls.Add(this.baseSQLEntryControl1);
			this.Name = "SelectToExcelEntryControl";
			this.Size = new System.Drawing.Size(774, 199);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpcExportFile)).EndInit();
			this.grpcExportFile.ResumeLayout(false);
			this.grpcExportFile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beExportFile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// This is the nested query and connection editor. Its connChanged event drives
		/// ConnChanged.
		/// </summary>
		public BaseSQLEntryControl baseSQLEntryControl1;
		private DevExpress.XtraEditors.GroupControl grpcExportFile;
		private ToadLabel tlblType;
		/// <summary>
		/// In InitializeComponent the three type buttons share GroupIndex 1, so checking one
		/// unchecks the others.
		/// </summary>
		private DevExpress.XtraEditors.CheckButton cbtnHTML;
		private DevExpress.XtraEditors.CheckButton cbtnCSV;
		private DevExpress.XtraEditors.CheckButton cbtnExcel;
		/// <summary>
		/// Its EditValueChanged is buffered with a 1000 ms delay, so a typed name is written once
		/// typing pauses rather than on every keystroke.
		/// </summary>
		private DevExpress.XtraEditors.ButtonEdit beExportFile;
		private ToadLabel tlblName;
		private ComboBoxSuffix cmbsSuffix;
		private ToadLabel tlblSuffix;
		private DevExpress.XtraEditors.CheckEdit chkeOverwrite;
		private ToadLabel tlblRowCountVarNameLabel;
		private DevExpress.XtraEditors.TextEdit teRowCountVarName;

		#endregion
	}
}
