/*
 * Drives the export wizard's file-location and object-selection pages. It builds a preview file
 * name from the chosen folder, the first object and an optional date-time suffix.
 * ValidateFolderAndFile checks the folder and file name before the wizard moves on, offering to
 * create a missing folder or asking how to handle name clashes, and keeps the wizard on the
 * location page when the user declines. PopulateObjectList fills the object combo from the
 * export's object list, and picking an object loads its field grid, whose format cell opens a
 * shared popup. Every category check box routes into UpdateCategory, which adapts the options to
 * the connection, records the category in both settings objects and rebuilds the parent list.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Filter;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Quest.Toad.ImportExport
{
	public sealed partial class ExportWizard : Quest.Toad.Gui.BaseDialogForm
	{
		/// <summary>
		/// The preview is shown only for multi-item exports in non-Excel formats; for Excel the
		/// method returns without changing the visibility of the label or the box. It follows the
		/// same path rule as GetSamplePath for the first object, but uses a generic export file
		/// name when TrlList is empty.
		/// </summary>
		private void BuildExampleFileName()
		{
			if (currentExport.FormatSettings.FormatType == FileFormatType.ExcelFile)
			{
				return;
			}
			if (!currentExport.IsManyItems)
			{
				lblExample.Visible = (teExampleFileName.Visible = false);
				return;
			}
			lblExample.Visible = (teExampleFileName.Visible = true);
			string text = string.Empty;
			if (currentExport.TrlList.Count > 0)
			{
				// When the object's parser type equals its connection's schema parser type, the
				// object is a schema, so a subfolder named after it is inserted; otherwise files
				// go directly into the chosen folder.
				if (currentExport.TrlList[0].Parser.Type == currentExport.TrlList[0].Connection.SchemaTrl.Parser.Type)
				{
					text = Path.Combine(beFolderFileName.Text, ReplaceInvalidChar(currentExport.TrlList[0].Name));
				}
				else
				{
					text = beFolderFileName.Text;
				}
				if (cbeObject.Properties.Items.Count > 0)
				{
					// The first combo item stands in for the example. For folder "C:\out", schema
					// "HR" and first item "EMP", the text becomes "C:\out\HR\EMP" before the
					// suffix and extension are added. The cast relies on each item's Value being
					// an ITrl, as PopulateObjectList sets it.
					text = Path.Combine(text, ReplaceInvalidChar(((ITrl)((ComboBoxItem)cbeObject.Properties.Items[0]).Value).Name));
				}
				else
				{
					text = Path.Combine(text, "object");
				}
			}
			else
			{
				text = Path.Combine(beFolderFileName.Text, GetFileNameForExport(currentExport.FormatSettings.FormatType));
			}
			try
			{
				// FileSuffix is a DateTime format string, and the current time formatted with it
				// is appended directly after the name.
				if (!string.IsNullOrEmpty(outputControl.Settings.FileSuffix))
				{
					text += DateTime.Now.ToString(outputControl.Settings.FileSuffix);
				}
			}
			catch (Exception ex)
			{
				// An invalid format string replaces the whole preview with an error message, and
				// the extension below is still appended to that message.
				text = Global.GetString(typeof(ExportWizard), "Wrong format - {0}", ex.Message);
			}
			text = text + "." + currentExport.FileExtension;
			teExampleFileName.Text = text;
			teExampleFileName.ToolTip = text;
		}

		/// <summary>
		/// Builds the output path for one object with the same rule as the preview. The index
		/// selects the combo item at the same position as the object in TrlList.
		/// ValidateFolderAndFile calls it only when FileSuffix is empty, so there the time part
		/// never applies.
		/// </summary>
		private string GetSamplePath(ITrl trl, int index)
		{
			string text = string.Empty;
			if (trl.Parser.Type == trl.Connection.SchemaTrl.Parser.Type)
			{
				text = Path.Combine(beFolderFileName.Text, ReplaceInvalidChar(trl.Name));
			}
			else
			{
				text = beFolderFileName.Text;
			}
			if (cbeObject.Properties.Items.Count > 0)
			{
				text = Path.Combine(text, ReplaceInvalidChar(((ITrl)((ComboBoxItem)cbeObject.Properties.Items[index]).Value).Name));
			}
			else
			{
				text = Path.Combine(text, "object");
			}
			try
			{
				if (!string.IsNullOrEmpty(outputControl.Settings.FileSuffix))
				{
					text += DateTime.Now.ToString(outputControl.Settings.FileSuffix);
				}
			}
			catch (Exception ex)
			{
				text = Global.GetString(typeof(ExportWizard), "Wrong format - {0}", ex.Message);
			}
			text = text + "." + currentExport.FileExtension;
			return text;
		}

		/// <summary>
		/// Runs when the user leaves the file-location page. Setting e.Page back to the location
		/// page and DialogResult to None keeps the wizard there. Multi-item non-Excel exports store
		/// only a folder. Otherwise the typed path is split into folder, name and extension, but
		/// only while checkFileExists is set.
		/// </summary>
		private void ValidateFolderAndFile(PageEventArgs e)
		{
			if (currentExport.IsManyItems && currentExport.FormatSettings.FormatType != FileFormatType.ExcelFile)
			{
				// The folder gets a trailing backslash so that file names can be appended to it
				// directly. The normalized text is written back to the box and to both settings
				// objects.
				currentExport.Settings.FileFolder = beFolderFileName.Text;
				if (!currentExport.Settings.FileFolder.EndsWith("\\"))
				{
					currentExport.Settings.FileFolder += "\\";
					beFolderFileName.Text = (settings.FileFolder = currentExport.Settings.FileFolder);
				}
			}
			else if (checkFileExists)
			{
				currentExport.FileName = beFolderFileName.Text;
				// The text is split at the last backslash (or the host's separator, which a path
				// picked or typed here has). For example, "C:\out\data.csv" gives
				// the folder "C:\out\", the name "data" and the extension "csv". Text with no
				// separator keeps the whole text as the name and leaves the folder unchanged.
				int index = currentExport.FileName.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar });
				if (index != -1)
				{
					currentExport.Settings.FileFolder = currentExport.FileName.Substring(0, index + 1);
					if (!currentExport.Settings.FileFolder.EndsWith("\\"))
					{
						currentExport.Settings.FileFolder += "\\";
					}
					settings.FileFolder = currentExport.Settings.FileFolder;
					currentExport.FileName = currentExport.FileName.Substring(index + 1);
					index = currentExport.FileName.LastIndexOf(".");
					if (index != -1)
					{
						currentExport.FileExtension = currentExport.FileName.Substring(index + 1);
						currentExport.FileName = currentExport.FileName.Substring(0, index);
					}
				}
				// A name the user typed, rather than one generated automatically, is remembered as
				// the data-table file name only for data-view, fast-table or single-query exports.
				// The export then takes whatever name the settings hold.
				if (!fileNameWasAuto)
				{
					if (currentExport.DataViewObject != null || currentExport.FastTableObject != null || currentExport.IsSingleQueryTrl)
					{
						settings.FileNameDataTable = currentExport.FileName;
					}
				}
				currentExport.Settings.FileNameDataTable = settings.FileNameDataTable;
			}
			// This tests settings.FileFolder, which the branches above update. For a single file
			// typed without any separator, it is still the previously stored folder.
			if (Directory.Exists(settings.FileFolder))
			{
				// Existing files are looked for only in multi-file non-Excel exports that neither
				// overwrite files nor add a suffix.
				if (currentExport.IsManyItems && currentExport.FormatSettings.FormatType != FileFormatType.ExcelFile && !outputControl.Settings.FileOverwrite && string.IsNullOrEmpty(outputControl.Settings.FileSuffix))
				{
					int itemIndex = 0;
					StringBuilder stringBuilder = new StringBuilder();
					// If building any sample path throws, the scan stops and only the clashes
					// found up to that point are reported.
					try
					{
						foreach (ITrl trl in currentExport.TrlList)
						{
							string samplePath = GetSamplePath(trl, itemIndex);
							if (File.Exists(samplePath))
							{
								// Clashing names are collected as "EMP.csv,DEPT.csv," and the
								// trailing comma is trimmed when the message is built.
								stringBuilder.AppendFormat("{0},", Path.GetFileName(samplePath));
							}
							itemIndex++;
						}
					}
					catch
					{
					}
					if (stringBuilder.Length > 0)
					{
						FileOverwriteControl fileOverwriteControl = new FileOverwriteControl(outputControl.Settings);
						// The confirmation hosts a FileOverwriteControl built from the current
						// output settings. Cancel sends the wizard back to the location page. The
						// control's settings are copied back in either case, so overwrite and
						// suffix choices made in the dialog persist even after Cancel.
						if (ConfirmationForm.Show(Confirmations.ExportOverwriteWarning, ConfirmationButtons.CancelOk, DialogResult.Cancel, SystemIcons.Question, Global.GetString(typeof(ExportWizard), "Some file already exists"), Global.GetString(typeof(ExportWizard), "{0} already exists in folder {1}, please confirm how to handle generated file names that conflict with existing files", stringBuilder.ToString().Trim(','), settings.FileFolder), null, fileOverwriteControl) == DialogResult.Cancel)
						{
							wizardExport.BackTo(wizardPageFileFormat);
							e.Page = wizardPageFileLocation;
							base.DialogResult = DialogResult.None;
						}
						outputControl.Settings = fileOverwriteControl.Settings;
						settings.FileOverwrite = (currentExport.Settings.FileOverwrite = outputControl.Settings.FileOverwrite);
						settings.FileSuffix = (currentExport.Settings.FileSuffix = outputControl.Settings.FileSuffix);
						// Returning here skips the folder-creation branch, which only applies when
						// the folder is missing.
						return;
					}
				}
			}
			else
			{
				// Only a No answer keeps the user on the location page; any other result goes on
				// to create the folder.
				if (ConfirmationForm.Show(Confirmations.CreateFolder, ConfirmationButtons.YesNoCancel, SystemIcons.Warning, Global.GetString(typeof(ExportWizard), "Create folder"), Global.GetString(typeof(ExportWizard), "{0} does not exist.\nDo you want to create it?", settings.FileFolder)) == DialogResult.No)
				{
					wizardExport.BackTo(wizardPageFileFormat);
					e.Page = wizardPageFileLocation;
					base.DialogResult = DialogResult.None;
					return;
				}
				// The folder is created only when its drive root exists. For example, "Z:\out\"
				// with no Z: drive reports that "Z:\" does not exist and returns the user to the
				// location page. Directory.CreateDirectory also creates any missing intermediate
				// folders.
				string directoryRoot = Directory.GetDirectoryRoot(settings.FileFolder);
				if (Directory.Exists(directoryRoot))
				{
					Directory.CreateDirectory(settings.FileFolder);
					return;
				}
				wizardExport.BackTo(wizardPageFileFormat);
				e.Page = wizardPageFileLocation;
				base.DialogResult = DialogResult.None;
				NotificationManager.Exception(this, new InformationException(Global.GetString(typeof(ExportWizard), "Location {0} does not exist.", directoryRoot)));
			}
		}

		/// <summary>
		/// Edits the global default binary output settings in a temporary dialog sized to the
		/// control plus a small margin. The new value is saved only when the dialog closes with OK.
		/// </summary>
		private void btnBinaryDefault_Click(object sender, EventArgs e)
		{
			using (Quest.Toad.Gui.BaseDialogForm baseDialogForm = new Quest.Toad.Gui.BaseDialogForm())
			{
				BinaryFormatControl binaryFormatControl = new BinaryFormatControl(null);
				baseDialogForm.Size = new Size(binaryFormatControl.Width + 10, binaryFormatControl.Height + 40);
				baseDialogForm.Controls.Add(binaryFormatControl);
				binaryFormatControl.Dock = DockStyle.Fill;
				binaryFormatControl.BinarySettings = ImportExportSettings.Instance.DefaultBinaryOutputSettings;
				if (baseDialogForm.ShowDialog() == DialogResult.OK)
				{
					ImportExportSettings.Instance.DefaultBinaryOutputSettings = binaryFormatControl.BinarySettings;
				}
			}
		}

		/// <summary>
		/// Edits the global default date-time format in the same way and saves it only on OK.
		/// </summary>
		private void btnDateTimeDefault_Click(object sender, EventArgs e)
		{
			using (Quest.Toad.Gui.BaseDialogForm baseDialogForm = new Quest.Toad.Gui.BaseDialogForm())
			{
				DateTimeFormatControl dateTimeFormatControl = new DateTimeFormatControl();
				dateTimeFormatControl.FormatString = ImportExportSettings.Instance.DefaultDateTimeFormat;
				baseDialogForm.Size = new Size(dateTimeFormatControl.Width + 10, dateTimeFormatControl.Height + 40);
				baseDialogForm.Controls.Add(dateTimeFormatControl);
				dateTimeFormatControl.Dock = DockStyle.Fill;
				if (baseDialogForm.ShowDialog() == DialogResult.OK)
				{
					ImportExportSettings.Instance.DefaultDateTimeFormat = dateTimeFormatControl.FormatString;
				}
			}
		}

		/// <summary>
		/// Rebuilds the object combo while holding a lock on the export's TrlList. BeginUpdate and
		/// EndUpdate batch the item changes, and the Busy object is disposed in the finally block
		/// even if listing fails.
		/// </summary>
		private void PopulateObjectList()
		{
			bool lockTaken = false;
			TrlCollection trlList = null;
			try
			{
				// The collection is kept in a local variable, so the same object that was locked
				// is the one released, even if currentExport.TrlList is replaced in the meantime.
				Monitor.Enter(trlList = currentExport.TrlList, ref lockTaken);
				cbeObject.Properties.BeginUpdate();
				cbeObject.Properties.Items.Clear();
				Busy busy = new Busy();
				try
				{
					foreach (ITrl trl in currentExport.TrlList)
					{
						TrlParser trlParser = new TrlParser(trl);
						// A schema-level entry is expanded into its child objects for each ticked
						// per-user box. Any other entry is added as it is in the else branch.
						if (trlParser.Type == trl.Connection.SchemaTrl.Parser.Type)
						{
							ITrlUpdate trlUpdate = trl as ITrlUpdate;
							if (trlUpdate != null)
							{
								trlUpdate.BackgroundProcessing = false;
							}
							// For this scheme, the object part of the name holds the schema, so it
							// is moved into Schema. Clearing DatabaseObject leaves a schema-level
							// address, and Type is then set to the child type to list.
							if (trlParser.Scheme == "db2")
							{
								trlParser.Schema = trlParser.DatabaseObject;
							}
							trlParser.DatabaseObject = null;
							if (ceTablesForUser.Checked)
							{
								// For connections of type "Cloud Database", the tables box lists
								// views; UpdateCategory hides the views and synonyms boxes for
								// that type.
								if (trl.Connection != null && trl.Connection.Type.Equals("Cloud Database"))
								{
									trlParser.Type = ((Connection)trl.Connection).Scheme.ResolveTrlName(trl.Connection, ToadObjectType.View);
								}
								else
								{
									trlParser.Type = ((Connection)trl.Connection).Scheme.ResolveTrlName(trl.Connection, ToadObjectType.Table);
								}
								ITrlList tableList = trl.Connection.Scheme.ImplementTrl(trlParser.ToString(), trl.Connection) as ITrlList;
								if (tableList != null)
								{
									foreach (ITrl tableTrl in tableList.GetTrls())
									{
										DevExpress.XtraEditors.Controls.ImageComboBoxItem tableItem = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(TrlScheme.ObjectName(tableTrl), tableTrl);
										ITrlImages tableImages = tableTrl as ITrlImages;
										if (tableImages != null)
										{
											tableItem.ImageIndex = tableImages.ImageIndex;
										}
										cbeObject.Properties.Items.Add(tableItem);
									}
								}
							}
							if (ceViewsForUser.Checked)
							{
								trlParser.Type = ((Connection)trl.Connection).Scheme.ResolveTrlName(trl.Connection, ToadObjectType.View);
								ITrlList viewList = trl.Connection.Scheme.ImplementTrl(trlParser.ToString(), trl.Connection) as ITrlList;
								if (viewList != null)
								{
									foreach (ITrl viewTrl in viewList.GetTrls())
									{
										DevExpress.XtraEditors.Controls.ImageComboBoxItem viewItem = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(TrlScheme.ObjectName(viewTrl), viewTrl);
										ITrlImages viewImages = viewTrl as ITrlImages;
										if (viewImages != null)
										{
											viewItem.ImageIndex = viewImages.ImageIndex;
										}
										cbeObject.Properties.Items.Add(viewItem);
									}
								}
							}
							if (ceSynonymsForUser.Checked)
							{
								trlParser.Type = ((Connection)trl.Connection).Scheme.ResolveTrlName(trl.Connection, ToadObjectType.Synonym);
								// This check uses the form's connection field rather than
								// trl.Connection; for the matching type, the type name is replaced
								// with "ALIAS".
								if (connection.Type == "DB2")
								{
									trlParser.Type = "ALIAS";
								}
								ITrlList synonymList = trl.Connection.Scheme.ImplementTrl(trlParser.ToString(), trl.Connection) as ITrlList;
								if (synonymList != null)
								{
									foreach (ITrl synonymTrl in synonymList.GetTrls())
									{
										// Only synonyms that QueryBuilder reports as supported are
										// added to the list.
										if (QueryBuilder.QueryBuilder.IsTypeSupported(synonymTrl))
										{
											DevExpress.XtraEditors.Controls.ImageComboBoxItem synonymItem = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(TrlScheme.ObjectName(synonymTrl), synonymTrl);
											ITrlImages synonymImages = synonymTrl as ITrlImages;
											if (synonymImages != null)
											{
												synonymItem.ImageIndex = synonymImages.ImageIndex;
											}
											cbeObject.Properties.Items.Add(synonymItem);
										}
									}
								}
							}
						}
						else
						{
							DevExpress.XtraEditors.Controls.ImageComboBoxItem objectItem = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(TrlScheme.ObjectName(trl), trl);
							ITrlImages objectImages = trl as ITrlImages;
							if (objectImages != null)
							{
								objectItem.ImageIndex = objectImages.ImageIndex;
							}
							cbeObject.Properties.Items.Add(objectItem);
						}
					}
				}
				finally
				{
					cbeObject.Properties.EndUpdate();
					// After Clear the selection is empty, so selecting the first item changes the
					// index and loads its field grid through cbeObject_SelectedIndexChanged.
					if (cbeObject.Properties.Items.Count > 0)
					{
						cbeObject.SelectedIndex = 0;
					}
					busy.Dispose();
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(trlList);
				}
			}
		}

		/// <summary>
		/// Binds the grid to the field list that PopulateTableFields returns for the selected
		/// object, the format type and the fixed-width spin value. When nothing is selected, the
		/// grid is emptied and disabled.
		/// </summary>
		private void cbeObject_SelectedIndexChanged(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.Controls.ComboBoxItem comboBoxItem = cbeObject.SelectedItem as DevExpress.XtraEditors.Controls.ComboBoxItem;
			if (comboBoxItem != null)
			{
				gridControl1.Enabled = true;
				gridControl1.DataSource = null;
				gridControl1.DataSource = currentExport.PopulateTableFields(currentExport.FormatSettings.FormatType, comboBoxItem.Value as ITrl, decimal.ToInt32(spinEditFixed.Value));
				return;
			}
			gridControl1.Enabled = false;
			gridControl1.DataSource = null;
		}

		/// <summary>
		/// A pending rebuild is queued with BeginInvoke rather than run inside the popup event. The
		/// flag is cleared first, so later openings do not queue it again.
		/// </summary>
		private void cbeObject_QueryPopUp(object sender, CancelEventArgs e)
		{
			if (redoObjectList)
			{
				redoObjectList = false;
				Global.BeginInvoke(new MethodInvoker(PopulateObjectList), new object[0]);
			}
			e.Cancel = false;
		}

		/// <summary>
		/// The popup is cancelled when no row is focused (handle -1). A focused row that is not a
		/// FieldOption opens the popup with whatever contents it had before.
		/// </summary>
		private void repositoryItemPopupContainerEditFormat_QueryPopUp(object sender, CancelEventArgs e)
		{
			int focusedRowHandle = gridView1.FocusedRowHandle;
			if (focusedRowHandle != -1)
			{
				FieldOption fieldOption = gridView1.GetRow(focusedRowHandle) as FieldOption;
				if (fieldOption != null)
				{
					InitializeContainer(fieldOption);
				}
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// One popup container is shared by all rows. The first call creates it with a binary
		/// control and a date-time control, sized to the binary control. Later calls find those
		/// controls by type among its Controls. The date-time control is always hidden, and the
		/// binary control is shown and loaded only for binary fields.
		/// </summary>
		private void InitializeContainer(FieldOption option)
		{
			repositoryItemPopupContainerEditFormat.PopupSizeable = false;
			PopupContainerControl popupContainerControl = repositoryItemPopupContainerEditFormat.PopupControl;
			BinaryFormatControl binaryFormatControl = null;
			DateTimeFormatControl dateTimeFormatControl = null;
			if (popupContainerControl == null)
			{
				popupContainerControl = new PopupContainerControl();
				repositoryItemPopupContainerEditFormat.PopupControl = popupContainerControl;
				binaryFormatControl = new BinaryFormatControl();
				popupContainerControl.Size = new Size(binaryFormatControl.Width + 10, binaryFormatControl.Height + 40);
				popupContainerControl.Controls.Add(binaryFormatControl);
				binaryFormatControl.Dock = DockStyle.Fill;
				dateTimeFormatControl = new DateTimeFormatControl();
				popupContainerControl.Controls.Add(dateTimeFormatControl);
				dateTimeFormatControl.Dock = DockStyle.Fill;
			}
			else
			{
				foreach (Control control in popupContainerControl.Controls)
				{
					DateTimeFormatControl existingDateTimeControl = control as DateTimeFormatControl;
					BinaryFormatControl existingBinaryControl = control as BinaryFormatControl;
					if (existingDateTimeControl != null)
					{
						dateTimeFormatControl = existingDateTimeControl;
					}
					else if (existingBinaryControl != null)
					{
						binaryFormatControl = existingBinaryControl;
					}
				}
			}
			binaryFormatControl.Visible = option.IsBinary;
			dateTimeFormatControl.Visible = false;
			if (option.IsBinary)
			{
				binaryFormatControl.BinarySettings = option.BinarySettings;
			}
		}

		/// <summary>
		/// Each category handler acts only when its box becomes checked; the matching uncheck is
		/// ignored, so UpdateCategory runs once per change.
		/// </summary>
		private void ceTextList_CheckedChanged(object sender, EventArgs e)
		{
			if (ceTextList.Checked)
			{
				UpdateCategory();
			}
		}

		private void ceDatabases_CheckedChanged(object sender, EventArgs e)
		{
			if (ceDatabases.Checked)
			{
				UpdateCategory();
			}
		}

		private void ceViews_CheckedChanged(object sender, EventArgs e)
		{
			if (ceViews.Checked)
			{
				UpdateCategory();
			}
		}

		private void ceTables_CheckedChanged(object sender, EventArgs e)
		{
			if (ceTables.Checked)
			{
				UpdateCategory();
			}
		}

		private void ceSynonyms_CheckedChanged(object sender, EventArgs e)
		{
			if (ceSynonyms.Checked)
			{
				UpdateCategory();
			}
		}

		private void cePublicSyn_CheckedChanged(object sender, EventArgs e)
		{
			if (cePublicSyn.Checked)
			{
				UpdateCategory();
			}
		}

		private void ceSnapshot_CheckedChanged(object sender, EventArgs e)
		{
			if (ceSnapshot.Checked)
			{
				UpdateCategory();
			}
		}

		/// <summary>
		/// Applies the category chosen by the check boxes. The branches are tested in a fixed
		/// order, so the first checked box wins. The category is recorded in settings and
		/// currentExport.Settings, and the result is passed to UpdateParentList.
		/// </summary>
		private void UpdateCategory()
		{
			bool updateTrls = false;
			// The per-user table, view and synonym boxes can be used only under the Databases
			// category.
			ceTablesForUser.Enabled = ceDatabases.Checked;
			ceViewsForUser.Enabled = ceDatabases.Checked;
			ceSynonymsForUser.Enabled = ceDatabases.Checked;
			if (connection != null && connection.Type.Equals("Cloud Database"))
			{
				ceViewsForUser.Enabled = (ceViewsForUser.Visible = false);
				ceSynonymsForUser.Enabled = (ceSynonymsForUser.Visible = false);
			}
			// For this server description, the query category is checked and every other category
			// box is hidden and disabled.
			if (connection != null && !string.IsNullOrEmpty(connection.ServerDescription) && connection.ServerDescription.Equals("OBIEE"))
			{
				if (!ceQuery.Checked || !ceQryFile.Checked)
				{
					ceQuery.Checked = true;
				}
				ceTables.Enabled = (ceTables.Visible = false);
				ceViews.Enabled = (ceViews.Visible = false);
				ceDatabases.Enabled = (ceDatabases.Visible = false);
				ceTextList.Enabled = (ceTextList.Visible = false);
				ceSynonyms.Enabled = (ceSynonyms.Visible = false);
				cePublicSyn.Enabled = (cePublicSyn.Visible = false);
				ceTablesForUser.Enabled = (ceTablesForUser.Visible = false);
				ceViewsForUser.Enabled = (ceViewsForUser.Visible = false);
				ceSynonymsForUser.Enabled = (ceSynonymsForUser.Visible = false);
				ceSnapshot.Enabled = (ceSnapshot.Visible = false);
			}
			// The snapshot option remains only for providers of type "Local Storage" or
			// "TeamServer".
			if (connection != null && !connection.Provider.Type.Equals("Local Storage") && !connection.Provider.Type.Equals("TeamServer"))
			{
				ceSnapshot.Enabled = (ceSnapshot.Visible = false);
			}
			// The per-user boxes are stored as a bit mask: tables 1, views 2, synonyms 4. Tables
			// plus synonyms gives 5.
			settings.LastCategoryOptions = (currentExport.Settings.LastCategoryOptions = (ceTablesForUser.Checked ? 1 : 0) + (ceViewsForUser.Checked ? 2 : 0) + (ceSynonymsForUser.Checked ? 4 : 0));
			if (ceTables.Checked)
			{
				clbChildren.Visible = true;
				meTextList.Visible = false;
				// updateTrls is true only when the previous category is outside the named group of
				// object categories, so the parent list reloads. A change to a different category
				// still clears the name, schema and extra fields and TrlList. For example, going
				// from "Databases" to Tables reloads and clears, while going from "Views" to
				// Tables clears without reloading.
				updateTrls = (settings.LastCategory != "Tables" && settings.LastCategory != "Views" && settings.LastCategory != "Synonyms" && settings.LastCategory != "Pubic Synonyms" && settings.LastCategory != "Snapshots");
				if (currentExport.Settings.LastCategory != "Tables")
				{
					teTableName.Text = (trlComboBoxEditSchema.Text = (trlComboBoxEditExtra.Text = string.Empty));
					currentExport.TrlList.Clear();
				}
				settings.LastCategory = (currentExport.Settings.LastCategory = "Tables");
			}
			else if (ceViews.Checked)
			{
				clbChildren.Visible = true;
				meTextList.Visible = false;
				updateTrls = (settings.LastCategory != "Tables" && settings.LastCategory != "Views" && settings.LastCategory != "Synonyms" && settings.LastCategory != "Public Synonyms" && settings.LastCategory != "Snapshots");
				if (currentExport.Settings.LastCategory != "Views")
				{
					teTableName.Text = (trlComboBoxEditSchema.Text = (trlComboBoxEditExtra.Text = string.Empty));
					currentExport.TrlList.Clear();
				}
				settings.LastCategory = (currentExport.Settings.LastCategory = "Views");
			}
			else if (ceSnapshot.Checked)
			{
				clbChildren.Visible = true;
				meTextList.Visible = false;
				updateTrls = (settings.LastCategory != "Tables" && settings.LastCategory != "Views" && settings.LastCategory != "Synonyms" && settings.LastCategory != "Pubic Synonyms" && settings.LastCategory != "Snapshots");
				if (currentExport.Settings.LastCategory != "Snapshots")
				{
					teTableName.Text = (trlComboBoxEditSchema.Text = (trlComboBoxEditExtra.Text = string.Empty));
					currentExport.TrlList.Clear();
				}
				settings.LastCategory = (currentExport.Settings.LastCategory = "Snapshots");
			}
			else if (ceSynonyms.Checked)
			{
				clbChildren.Visible = true;
				meTextList.Visible = false;
				updateTrls = (settings.LastCategory != "Tables" && settings.LastCategory != "Views" && settings.LastCategory != "Synonyms" && settings.LastCategory != "Snapshots");
				if (currentExport.Settings.LastCategory != "Synonyms")
				{
					teTableName.Text = (trlComboBoxEditSchema.Text = (trlComboBoxEditExtra.Text = string.Empty));
					currentExport.TrlList.Clear();
				}
				settings.LastCategory = (currentExport.Settings.LastCategory = "Synonyms");
			}
			else if (cePublicSyn.Checked)
			{
				clbChildren.Visible = true;
				meTextList.Visible = false;
				updateTrls = (settings.LastCategory != "Tables" && settings.LastCategory != "Views" && settings.LastCategory != "Synonyms" && settings.LastCategory != "Snapshots");
				if (currentExport.Settings.LastCategory != "Public Synonyms")
				{
					teTableName.Text = (trlComboBoxEditSchema.Text = (trlComboBoxEditExtra.Text = string.Empty));
					currentExport.TrlList.Clear();
				}
				settings.LastCategory = (currentExport.Settings.LastCategory = "Public Synonyms");
			}
			else if (ceDatabases.Checked)
			{
				clbChildren.Visible = true;
				meTextList.Visible = false;
				// Databases reloads the parent list only when it was not already the recorded
				// category.
				updateTrls = (settings.LastCategory != "Databases");
				if (currentExport.Settings.LastCategory != "Databases")
				{
					teTableName.Text = (trlComboBoxEditSchema.Text = (trlComboBoxEditExtra.Text = string.Empty));
					currentExport.TrlList.Clear();
				}
				settings.LastCategory = (currentExport.Settings.LastCategory = "Databases");
			}
			else if (ceTextList.Checked)
			{
				// The text-list category swaps the child list for a text box and never asks for a
				// parent reload.
				clbChildren.Visible = false;
				meTextList.Visible = true;
				meTextList.Enabled = true;
				if (currentExport.Settings.LastCategory != "TextList")
				{
					teTableName.Text = (trlComboBoxEditSchema.Text = (trlComboBoxEditExtra.Text = string.Empty));
					currentExport.TrlList.Clear();
				}
				settings.LastCategory = (currentExport.Settings.LastCategory = "TextList");
			}
			else if (ceQuery.Checked || ceQryFile.Checked)
			{
				// The query categories are delegated to the query handler, after which
				// UpdateParentList still runs with false.
				ceQuery_CheckedChanged(null, null);
			}
			else
			{
				// Reached only when no category box is checked.
				throw new Exception("Saving for category settings not completely implemented, new category may have been added");
			}
			UpdateParentList(updateTrls);
		}

		private void ceIdentityInsert_CheckedChanged(object sender, EventArgs e)
		{
			// Changes made while the updating flag is set are ignored, so loading values into the
			// form does not write them back. A null FormatSettings is also skipped.
			if (updating)
			{
				return;
			}
			if (currentExport.FormatSettings != null)
			{
				currentExport.FormatSettings.IdentityInsert = ceIdentityInsert.Checked;
			}
		}

		private void cbParent_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Only the second button opens the schema filter editor. Afterwards the button icon is
			// refreshed and the parent list is reloaded with the filter applied.
			if (e.Button == cbParent.Properties.Buttons[1] && connection != null)
			{
				FilterEditor.ShowDialog(connection.SchemaTrl);
				UpdateSchemaFilterButton();
				UpdateParentList(true);
			}
		}

		/// <summary>
		/// The icon comes from FilterInfo.FilterImageIndex for the connection schema's filter, or
		/// for null when there is no connection.
		/// </summary>
		private void UpdateSchemaFilterButton()
		{
			FilterInfo filter;
			if (connection != null)
			{
				filter = Global.Settings.FilterContext[connection.SchemaTrl];
			}
			else
			{
				filter = null;
			}
			cbParent.Properties.Buttons[1].Image = Global.ImageList.Images[FilterInfo.FilterImageIndex(filter)];
		}
	}
}
