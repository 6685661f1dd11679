/*
 * Connects a data grid to its data source, its views and the global grid settings, and converts
 * row data to ADO.NET tables. Settings move both ways: updateSettings pushes GridSettings.Instance
 * into the grid view, the card view and the repository editors, and UpdateGlobalGridSettings
 * writes the view's state back and saves it. Each time the popup menu opens, popupMenu_BeforePopup
 * works out from the edition, connection, adapter and data source which items to show and which to
 * enable. ConvertToDataTable and ConvertToDataSet wrap a FastTable or FastSet in a ConvertData
 * object. Unless the data set conversion runs in batch or automation mode, a ProgressForm whose
 * handler, WaitForConversionFinished, runs ConvertDataTable on a worker thread and polls its task.
 * The DataSource setter commits or cancels pending edits on the old source, detaches its column
 * events and binds the new source while the view's data-source events are detached and gridState
 * reads SettingDataSource.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.Docking;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Export;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTreeList.Columns;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.LocalStorage;
using Quest.Toad.ActionManagement;
using System.ComponentModel.Design;
using Syncfusion.XlsIO.Native;
using Syncfusion.XlsIO;
using Newtonsoft.Json;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.Grid
{
	public partial class ToadGridControl:BaseUserImageListControl,ISettingsEventSink,IConnectionEventSink,IDataSourceControl,IRepositoryHolder,IEditable
	{
        /// <summary>
        /// Swaps the grid's main view and keeps the same row focused, so a focused row handle of 12
        /// in the old view becomes handle 12 in the new one; ChangedObservableRows runs last, after
        /// the new view is in place.
        /// </summary>
        public void SetGridMainView(DevExpress.XtraGrid.Views.Base.ColumnView columnView)
        {
            // Measured before the swap, so only a view that had no columns at that moment gets
            // editors assigned below.
            bool setAssignEditorsForColumnView = columnView.Columns.Count == 0;
            
            // Read from the outgoing main view before it is replaced; the cast requires that view
            // to be a ColumnView.
            int focusedRowHandle = ((ColumnView)this.gridControl.MainView).FocusedRowHandle;
			this.gridControl.MainView = columnView;
			columnView.FocusedRowHandle = focusedRowHandle;

			// and assign document editors for this view's columns
			if (setAssignEditorsForColumnView)
				this.AssignEditorsForColumnView(columnView);

			this.ChangedObservableRows(null, null);
		}

        private void bbiGridView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.SetGridMainView(this.gridView);
        }

		/// <summary>
		/// Applies the global grid settings in a fixed order: the panel and permission options,
		/// then navigation and behavior flags, then the SettingsChangingEvent handlers, then best
		/// fit, appearance, the card view, and last the repository items and generator.
		/// </summary>
		private void updateSettings()
		{
			GridSettings s = GridSettings.Instance;

			this.updateAllowFilter();
			this.updateAllowGroup();
			this.updateAllowSort();
			this.updateAllowFooter();

			this.updateShowNavigatorPanel();
			this.updateShowBatchPanel();

			// AutoBestFit has three states. True always applies best fit, UserDefined follows the
			// global AutoBestFit flag, and False skips it, in which case BestFitMaxRowCount is
			// left as it was.
			if (this.AutoBestFit == SettingOverride.True || (this.AutoBestFit == SettingOverride.UserDefined && s.AutoBestFit))
			{
				this.gridView.BestFitMaxRowCount = s.BestFitMaxRowCount;
			}

			this.gridView.OptionsBehavior.AllowIncrementalSearch = s.AllowIncrementalSearch;
			this.gridView.OptionsBehavior.AutoSelectAllInEditor = s.AutoSelectAllInEditor;
			// Assigning the stored value back through the property runs its setter again after the
			// behavior options above have been set.
			this.ForceSingleClickEditing = this.forceSingleClickEditing;

			this.gridView.OptionsNavigation.AutoMoveRowFocus = s.AutoMoveRowFocus;
			this.gridView.OptionsNavigation.EnterMoveNextColumn = s.EnterMoveNextColumn;
			this.gridView.OptionsNavigation.UseTabKey = s.UseTabKey;


			// Set to true whatever the settings say.
			this.gridView.OptionsBehavior.FocusLeaveOnTab = true;

			// NOT NULL indicator
			this.ShowNotNullIndicator = s.ShowNotNullIndicator;

			// preview
			this.ShowPreview = s.PreviewEnabled;

			// Subscribers are looked up in the control's Events list and called only if at least
			// one is registered, before best fit and the appearance changes below.
			EventHandler h = (EventHandler)this.Events[SettingsChangingEvent];
			if (h != null)
				h(this, EventArgs.Empty);

			// change defaults if based on settings
			if (this.CurrentView==this.gridView)
				if (this.AutoBestFit == SettingOverride.True || (this.AutoBestFit == SettingOverride.UserDefined && s.AutoBestFit))
					this.BestFitColumns();

			ToadGridAppearanceService.ApplyAppearanceSettings(this.gridView);

			if (this.cardView != null)
			{
				Util.GridStyleSchemeManager.ApplyStyle(s.StyleScheme, this.cardView);

				// Each appearance object in the card view gets its own Font instance from the
				// settings.
				foreach (AppearanceObject ao in this.cardView.Appearance)
					ao.Font = (Font)s.GridFont.CreateFont();
			}

			// Editors the generator marks as custom keep their own NullText; every other
			// persistent repository item takes the generator's CellNullText.
			foreach (RepositoryItem ri in this.persistentRepository.Items)
			{
				if (!this.repositoryGenerator.IsCustomEditor(ri))
					ri.NullText = this.repositoryGenerator.CellNullText;
			}


			this.repositoryGenerator.UpdateSettings();
		}


		/// <summary>
		/// Copies the view's current panel, navigator, NOT NULL, line-number and preview state into
		/// the global settings, saves them, and then notifies other listeners through
		/// NotificationManager.
		/// </summary>
		private void UpdateGlobalGridSettings()
		{
			GridSettings s = GridSettings.Instance;
			s.AllowGrouping = this.gridView.OptionsView.ShowGroupPanel;
			s.AllowFooter = this.gridView.OptionsView.ShowFooter;
			s.ShowNavigator = this.pnlNavigator.Visible;

			s.ShowNotNullIndicator = this.ShowNotNullIndicator;
			s.ShowLineNumbers = this.ShowLineNumbers;
			s.PreviewEnabled = this.ShowPreview;

			Global.Settings.SaveSettings();
			NotificationManager.SettingChanged(this);

		}


		/// <summary>
		/// Recomputes the menu's captions, visibility and enabled states each time it opens, so the
		/// menu reflects the current source, adapter and connection.
		/// </summary>
		private void popupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
            
            // For disable some MenuItem, if source for Grid has DataSet with more than one table
            if ((gridControl.DataSource is FastTable
                    && ((FastTable)gridControl.DataSource).FastSet != null
                    && ((FastTable)gridControl.DataSource).FastSet.Tables.Count > 1)
                || (gridControl.DataSource is DataTable
                    && ((DataTable)gridControl.DataSource).DataSet != null
                    && ((DataTable)gridControl.DataSource).DataSet.Tables.Count > 1))
            {
                this.disableSomeMenuItems();
            }

            // In this branch the table-browser item is renamed, and its caption is checked again
            // further down to decide who controls its enabled state.
            if (MapValidation.IsAnalystProEdition)
            {
                bbiOpenInTableBrowser.Caption = Global.GetString(typeof(ToadGridControl), "Data Browser");
                string annotation = String.Empty;
                if (MapValidation.IsTrialKey)
                {
                    // For Trial mode
                    annotation = MapValidation.TDATrialAnnotation;
                    // The annotation is appended only when the caption does not already contain
                    // it, so opening the menu again does not make the captions grow.
                    this.bbiLocalStorage.Caption += this.bbiLocalStorage.Caption.Contains(annotation) ? string.Empty : annotation;
                    this.bbiDataCleansing.Caption += this.bbiDataCleansing.Caption.Contains(annotation) ? string.Empty : annotation;
                    this.bbiVisualize.Caption += this.bbiVisualize.Caption.Contains(annotation) ? string.Empty : annotation;
                    this.bbiOpenInTableBrowser.Caption += this.bbiOpenInTableBrowser.Caption.Contains(annotation) ? string.Empty : annotation;
                    this.btnPublishData.Caption += this.btnPublishData.Caption.Contains(annotation) ? string.Empty : annotation;
                    this.btnStoreData.Caption += this.btnStoreData.Caption.Contains(annotation) ? string.Empty : annotation;
                }
                this.btnPublishData.Visibility =
                    this.isPublishingMenuItemVisible
                    ? BarItemVisibility.Always
                    : BarItemVisibility.Never;

                this.bbiDecisionPoint.Visibility =
                    this.isDP2MenuItemVisible
                    ? BarItemVisibility.Always
                    : BarItemVisibility.Never;

                // Both local-storage items need a FastTable source, a registered storage provider
                // and AllowSendToLocalStorage; if any one is missing, both are hidden.
                this.btnStoreData.Visibility = this.bbiLocalStorage.Visibility =
                    ((this.DataSource is FastTable &&
                    LocalStorage.LocalStorage.Provider != null
                    && this.AllowSendToLocalStorage) ? BarItemVisibility.Always : BarItemVisibility.Never);

                this.bbiDataCleansing.Visibility =
                    this.AllowTransformAndCleanse
                    ? BarItemVisibility.Always
                    : BarItemVisibility.Never;

                ToadDataAdapter toadAdapter = this.Adapter as ToadDataAdapter;
                var action = ActionManager.GetActionByName("Visualization.CreateStarSchema");
                // Hidden when sending to visualization is not allowed. When it is allowed, it is
                // hidden only if the named action is missing or unlicensed and the source is a
                // FastTable and the adapter is a ToadDataAdapter. For example, a missing action
                // with a DataTable source still shows the item.
                this.bbiVisualize.Visibility =
                    this.AllowSendToVisualization
                    ? (action == null || action.NotLicensed) && this.DataSource is FastTable && toadAdapter != null ? BarItemVisibility.Never : BarItemVisibility.Always
                    : BarItemVisibility.Never;

                this.bbiLocalStorage.Enabled =
                    this.bbiVisualize.Enabled = this.Adapter != null;

                this.bbiDataCleansing.Enabled =
                    this.bbiOpenInTableBrowser.Enabled =
                    this.Connection != null;
            }
            else
            {
                // Outside that edition, the storage, publish, visualize and cleansing items are
                // hidden and the visualization permission is switched off.
                this.btnStoreData.Visibility = btnPublishData.Visibility = this.bbiLocalStorage.Visibility = this.bbiVisualize.Visibility = this.bbiDataCleansing.Visibility = BarItemVisibility.Never;
                if (this.AllowSendToVisualization)
                    this.AllowSendToVisualization = false;
            }

			// update check values
			if (this.separateCardView)
			{
				if (this.childCardViewDock != null && this.childCardViewDock.Visible)
					this.bbiCardView.Down = true;
				else
					this.bbiGridView.Down = true;

				// copy enabled when selection intact
                this.bbiCopy.Enabled = (this.gridView.GetSelectedRows() != null);
			}
			else if (this.CurrentView is GridView)
			{
				this.bbiGridView.Down = true;

				// copy enabled when selection intact
                this.bbiCopy.Enabled = (this.gridView.GetSelectedRows() != null);
			}
			else
			{
				this.bbiCardView.Down = true;
				// copy disabled when card view is active
				this.bbiCopy.Enabled = false;
			}

            // For the freeware checks, the export, Excel-link, chart and histogram features are
            // all turned off.
            if (MapValidation.IsValidFreeware(Connection) || MapValidation.IsSybaseFreeware())
            {
                this.bsiExportInstance.Enabled = false;
                this.bsiExportPivot.Enabled = false;
                this.bsiExportLink.Enabled = false;
                this.bbiExportHtmlFile.Enabled = false;
                this.bbiExportExcelActiveCell.Enabled = false;
                this.AllowDataHistogram = false;
                this.bbiExportExcelLink.Enabled = false;
                this.bbiExportExcelLinkActiveCell.Enabled = false;
                this.bbiExcelColumnChart.Enabled = false;
                this.bsiExcelChart.Enabled = false;
                this.bbiExportInstanceNew.Enabled = false;
                this.bbiExportExcelLinkPivot.Enabled = false;
                this.bbiExportExcelLinkActivePivotActiveCell.Enabled = false;
            }
			// Shown only when an adapter exists that is not yet reading LOBs.
			this.bbiReadLobs.Visibility = this.toadAdapter != null && !this.toadAdapter.ReadLobs ? BarItemVisibility.Always : BarItemVisibility.Never;			
			this.bbiOpenAsChart.Enabled = this.AllowOpenAsChart && this.gridControl.DataSource != null;
			this.bbiOpenInReportDesigner.Enabled = this.AllowOpenInReportDesigner && this.gridControl.DataSource != null;
            // Skipped when the caption already carries the renamed text from the edition branch,
            // so that branch's connection-based enabled state is kept.
            if (!this.bbiOpenInTableBrowser.Caption.Contains(Global.GetString(typeof(ToadGridControl), "Data Browser")))
            {
                this.bbiOpenInTableBrowser.Enabled = this.AllowOpenInTableBrowser && this.gridControl.DataSource != null;
            }
            this.bbiProjectManager.Visibility = BarItemVisibility.Never;
			// The row-count item appears only under these two parent controls and only when both
			// an adapter and a connection exist; Parent must not be null here.
			if (this.Parent.Name == "TableDataViewControl" || this.Parent.Name == "ScriptResultsGridControl")
			{
				if (toadAdapter != null && connection != null)
					this.bbiRowCount.Visibility = BarItemVisibility.Always;
				else
					this.bbiRowCount.Visibility = BarItemVisibility.Never;

			}
			else
			{
				this.bbiRowCount.Visibility = BarItemVisibility.Never;
			}
			// A connection whose Type equals this string disables the export-link submenu, on top
			// of the rules above.
			if (connection != null && connection.Type == "Cloud Database")
			{
				bsiExportLink.Enabled = false;
			}
			this.bbiSaveToMicrosoftQuery.Visibility = BarItemVisibility.Never;
			// The panel toggles are shown only for UserDefined, because a True or False override
			// fixes the panel and the toggle would have no effect.
			this.bbiGroupPanel.Visibility = this.AllowGroup == SettingOverride.UserDefined ? BarItemVisibility.Always : BarItemVisibility.Never;
			this.bbiSummaryFooterPanel.Visibility = this.AllowFooter == SettingOverride.UserDefined ? BarItemVisibility.Always : BarItemVisibility.Never;
			this.bbiNavigatorPanel.Visibility = this.ShowNavigatorPanel == SettingOverride.UserDefined ? BarItemVisibility.Always : BarItemVisibility.Never;

            // Multiline to one line
            this.bbiMultilineAsOneLine.Checked = ShowMultilineTextAsOneLine;

		}


        /// <summary>
        /// Reads DatabaseTypeName from the connection's extended properties; without a connection
        /// or that key, dbtype stays empty and nothing is restricted.
        /// </summary>
        private void disableHistogramForBI()
        {
            string dbtype = string.Empty;
            if (this.Connection != null && ((Db.Connection)this.Connection).ExtendedProperties.ContainsKey("DatabaseTypeName"))
            {
                dbtype = ((Db.Connection)this.Connection).ExtendedProperties["DatabaseTypeName"];
            }
            if (this.Parent != null)
            {
                // Only the combination of one of the two listed types with a TableDataViewControl
                // parent disables the histogram. For example, HIVE under that parent gives false,
                // while HIVE under any other parent gives true. With a null Parent the flag is
                // left unchanged.
                this.AllowDataHistogram = 
                    !(dbtype == "HIVE" || dbtype == "OBIEE") 
                    || !(this.Parent is Dov.TableDataViewControl);

            }

            // For this type the row-count item is also hidden, whatever the parent is.
            if (dbtype == "OBIEE")
            {
                this.bbiRowCount.Visibility = BarItemVisibility.Never;
            }

        }

        /// <summary>
        /// Runs the conversion behind a modal progress dialog. The handler passed to the form gets
        /// the ConvertData from Tag, and the result is read from it once the dialog closes;
        /// cancelling returns null.
        /// </summary>
        public static System.Data.DataTable ConvertToDataTable(FastTable table,IFastConversion connection)
        {
            using (ProgressForm form = new ProgressForm(new EventHandler(WaitForConversionFinished)))
            {
                form.Label = Global.GetString(typeof(ToadGridControl), "Converting result to data table");
                // This is the value before any task exists; the polling handler replaces it with
                // the task's TotalSteps once one is available.
                form.Maximum = -1;

                ConvertData settings = new ConvertData(table, connection);

                form.Tag = settings;
                if (form.ShowDialog() == DialogResult.Cancel)
                    return null;

                return (DataTable)settings.Result;

            }
        }

		/// <summary>
		/// In batch mode or for automation, the conversion runs on the calling thread with no
		/// dialog; otherwise it behaves like ConvertToDataTable. If the conversion threw, the error
		/// is shown and Result is not assigned by it.
		/// </summary>
		public static DataSet ConvertToDataSet(FastSet set, IFastConversion connection,bool IsForAutomation)
		{
			ConvertData settings = new ConvertData(set, connection);
            if (!Global.BatchMode && !IsForAutomation)
            {
                using (ProgressForm form = new ProgressForm(new EventHandler(WaitForConversionFinished)))
                {
                    form.Label = Global.GetString(typeof(ToadGridControl), "Converting result to data table");
                    form.Maximum = -1;
                    form.Tag = settings;
                    if (form.ShowDialog() == DialogResult.Cancel)
                        return null;
                }
            }
            else
			{
				ConvertDataTable(settings);
			}
			DataSet ret = (DataSet)settings.Result;

			// change relation names on cloning for visual studio report design...
			if (ret != null)
			{
				// A relation whose name matches a column of its parent table gets a numeric
				// suffix. For example, relation Orders with an Orders column becomes Orders_1, or
				// Orders_2 if Orders_1 is also a column.
				foreach (DataRelation rel in ret.Relations)
				{
					string relationName = rel.RelationName;
					for (int i = 1;rel.ParentTable.Columns.Contains(relationName);i++)
						relationName = rel.RelationName + "_" + (i).ToString(System.Globalization.CultureInfo.InvariantCulture);
					rel.RelationName = relationName;
				}
			}

			return ret;
		}

        /// <summary>
        /// Same conversion, with automation mode off, so the progress dialog is used unless batch
        /// mode is on.
        /// </summary>
        public static DataSet ConvertToDataSet(FastSet set, IFastConversion connection)
        {
            return ToadGridControl.ConvertToDataSet(set, connection, false);
        }


		/// <summary>
		/// Starts the worker thread and then loops until it ends, copying task progress to the
		/// form, passing on cancellation and pumping messages so the dialog stays responsive.
		/// </summary>
		private static void WaitForConversionFinished(object sender, EventArgs args)
		{
			ProgressForm form = sender as ProgressForm;

			ConvertData data = (ConvertData)form.Tag;

			Thread waitThread = Plugin.Plugin.CreateThread(new ParameterizedThreadStart(ConvertDataTable));
			waitThread.Start(data);

			// The static WaitIdle flag is cleared for the duration of the wait, and the finally
			// block restores its earlier value even if the loop throws.
			bool waitIdle = ToadDataAdapter.WaitIdle;
			if (waitIdle)
				ToadDataAdapter.WaitIdle = false;

			try
			{
				while (waitThread.IsAlive)
				{

					// Task stays null until the worker's GetDataTable or GetDataSet call assigns
					// it through the ref parameter, so progress is only shown after that point.
					if (data.Task != null)
					{
						form.Maximum = data.Task.TotalSteps;
						form.Position = data.Task.FinishedSteps;
					}

					// Cancel is passed to the task on every polling cycle while the form's Cancel
					// flag is set and the thread is still running.
					if (form.Cancel && data.Task != null)
					{
						data.Task.Cancel();
					}

					Thread.Sleep(Global.ApplicationEventsCycleWaitInterval);
					// DoEvents keeps the modal progress form painting and handling its cancel
					// button while this handler blocks.
					Application.DoEvents();
				}
			}
			finally
			{
				ToadDataAdapter.WaitIdle = waitIdle;
			}
		}

		/// <summary>
		/// Picks the conversion by the runtime type of Original; any other type leaves Result
		/// unassigned.
		/// </summary>
		private static void ConvertDataTable(object obj)
		{
			ConvertData settings = (ConvertData)obj;

			try
			{
				if (settings.Original is FastTable)
					settings.Result = ((FastTable)settings.Original).GetDataTable(settings.Connection, ref settings.Task, null);
				else if (settings.Original is FastSet)
					settings.Result = ((FastSet)settings.Original).GetDataSet(settings.Connection, ref settings.Task, null);
			}
			catch (Exception x)
			{
				// The inner exception's message, when there is one, replaces the outer one in the
				// error dialog; this runs on whichever thread is doing the conversion.
				string message = x.Message;
				if (x.InnerException != null)
					message = x.InnerException.Message;

                ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Error, Global.ApplicationTitle, Global.GetString(typeof(ToadGridControl), "Error converting data. Could not convert to .Net type"), null, message);
			}

           
            
		}
        
        /// <summary>
        /// Picks the file extension by edition and opens an editor through its file association; no
        /// association means nothing happens.
        /// </summary>
        private void bbiOpenInTableBrowser_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            string ext = "xsd";
            if (MapValidation.IsAnalystProEdition)
                ext = "tdb";
            FileAssociation assoc = FileAssociations.GetAssociation(ext);

			if (assoc != null)
			{
                DocumentForm form = (DocumentForm)FileAssociations.CreateEditor(assoc);

				// Only an editor that can load data from this control is added as a document; any
				// other editor is disposed at once.
				if (form is ILoadData)
				{
					((ILoadData)form).LoadData(this);
                    Global.MainForm.AddDocument(form);
				}
				else
					form.Dispose();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Grid.GridState GridState
		{
			get { return this.gridState; }
		}

		[Category("Toad")]
		public GridControl GridControl
		{
			get
			{
				return this.gridControl;
			}
		}

		[Category("Toad")]
		public ColumnView GridView
		{
			get
			{
				return this.gridView;
			}
		}

		/// <summary>
		/// Returns the grid's focused view rather than its main view, so this can be a view other
		/// than gridView.
		/// </summary>
		[Category("Toad")]
		public ColumnView CurrentView
		{
			get
			{
				return (ColumnView)this.gridControl.FocusedView;
			}
		}

		/// <summary>
		/// Setting this to true also switches AllowGridView off; setting it back to false does not
		/// turn AllowGridView on again.
		/// </summary>
		[DefaultValue(false)]
		[Category("Toad")]
		public bool SeparateCardView
		{
			get
			{
				return this.separateCardView;
			}
			set
			{
				this.separateCardView = value;

				if (this.separateCardView)
					this.AllowGridView = false;
			}
		}

		[Category("Toad")]
		[DefaultValue(true)]
		public bool ColumnAutoWidth
		{
			get
			{
				return this.gridView.OptionsView.ColumnAutoWidth;
			}
			set
			{
				this.gridView.OptionsView.ColumnAutoWidth = value;
            }
        }

		[DefaultValue(false)]
		[Category("Toad")]
		public bool ForceReadAll
		{
			get
			{
				return this.forceReadAll;
			}
			set
			{
				this.forceReadAll = value;
				// The Read All item is shown when forced or while the adapter is still alive;
				// listChanged then refreshes the dependent state.
				if ((this.toadAdapter != null && this.toadAdapter.IsAlive) || this.forceReadAll)
					this.readAllItem.Visibility = BarItemVisibility.Always;
				else
					this.readAllItem.Visibility = BarItemVisibility.Never;
				this.listChanged(null, null);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TrlCollection ColumnDescriptors
		{
			get
			{
				return this.columnDescriptors;
			}
			// Passes the descriptors on to the child card control, then reassigns icons for grid
			// columns that exist in a FastTable source. This is done under the table's SyncRoot
			// lock and inside BeginUpdate/EndUpdate; columns the table lacks are skipped.
			set
			{
				this.columnDescriptors = value;

				if (this.childCardControl != null)
					this.childCardControl.ColumnDescriptors = value;

				FastTable ft = this.DataSource as FastTable;

				if (ft != null)
				{
					lock (((ICollection)ft).SyncRoot)
					{
						this.gridView.BeginUpdate();

						foreach (GridColumn c in this.gridView.Columns)
						{
							if (ft.Columns.Contains(c.FieldName))
							{
								this.AssignColumnIcon(ft.Columns[c.FieldName]);
							}
						}
						this.gridView.EndUpdate();
					}
				}
			}
		}

		[DefaultValue(false)]
		[Category("Toad")]
		public bool ColumnHints
		{
			get
			{
				return this.columnHints;
			}
			set
			{
				// Passed on to the child card control, then Update repaints the grid so the new
				// setting takes effect.
				this.columnHints = value;

				if (this.childCardControl != null)
					this.childCardControl.ColumnHints = value;

				this.gridControl.Update();
			}
		}

        [DefaultValue(true)]
        [Category("Toad")]
        public bool AutoPopulateColumns
        {
            get
            {
                return this.autoPopulateColumns;
            }
            set
            {
                this.autoPopulateColumns = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public string DefaultSchema
		{
			get
			{
				return this.defaultSchema;
			}
			set
			{
				this.defaultSchema = value;
			}
		}

		[DefaultValue(SettingOverride.UserDefined)]
		[Category("Toad")]
		public SettingOverride AutoBestFit
		{
			get
			{
				return this.autoBestFit;
			}
			set
			{
				this.autoBestFit = value;
			}
		}

		/// <summary>
		/// The card view is created on first access, so reading this property has a side effect;
		/// HasCardView checks without creating it.
		/// </summary>
		[Category("Toad")]
		public ColumnView CardView
		{
			get
			{
				if (this.cardView == null)
				{
					// create card view for possible 'future' use
					this.CreateCardView();
				}
				return this.cardView;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasCardView
		{
			get
			{
				return this.cardView != null;
			}
		}

		[Category("Toad")]
		public bool UseEmbeddedNavigator
		{
			get
			{
				return this.pnlNavigator.Visible;
			}
			set
			{
				this.pnlNavigator.Visible = value;
			}
		}

		[DefaultValue(false)]
		[Category("Toad")]
		public bool DisposeOldSource
		{
			get
			{
				return this.disposeOldSource;
			}
			set
			{
				this.disposeOldSource = value;
			}
		}

		[DefaultValue(null)]
		[Category("Toad")]
		public object DataSource
		{
			get
			{
				return this.gridControl.DataSource;
			}
			// Assigning the current source again only refreshes columns through ColumnsUpdated and
			// does not rebind.
			set
			{
				if (this.gridControl.DataSource == value)
				{
					this.ColumnsUpdated(null, null);
					return;
				}

				DataTable dtsource = this.gridControl.DataSource as DataTable;

				if (dtsource != null)
				{
                    // Pending row edits are posted before the old DataTable's column handler is
                    // removed.
                    this.postCurrentRowChanges();

                    dtsource.Columns.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(this.ColumnsChanged);

				}
				else
				{
					FastTable ftsource = this.gridControl.DataSource as FastTable;
					
                    if (ftsource != null)
					{
						ColumnView view = CurrentView;
						if (view != null)
						{
							// The editor is closed first, so its value reaches the focused row
							// before the row's edit is ended or cancelled.
							view.CloseEditor();
							
							FastRow row = view.GetRow(view.FocusedRowHandle) as FastRow;

							// An editable grid commits the focused row's open edit; a read-only
							// grid discards it.
							if (row != null && this.Editable == true)
							{
                                row.EndEdit();

                            }
                            else if (row != null)
                                row.CancelEdit();
                        }

                        // Changes are persisted to the old FastTable before its ListChanged
                        // handler is detached, so it no longer drives this control afterwards.
                        this.persistChanges(ftsource,false);

                        this.postCurrentRowChanges();

                        ftsource.Columns.ListChanged -= new ListChangedEventHandler(this.ColumnsChanged);


					}

				}

				// Every column of the new source is made sortable before binding; sources that are
				// neither a DataTable nor a FastTable skip this step.
				dtsource = value as DataTable;

				if (dtsource != null)
				{
					ensureAllColumnsSortable(dtsource);
				}
				else
				{
					FastTable ft = value as FastTable;
					if (ft != null)
					{
						ensureAllColumnsSortable(ft);
					}
				}

                if (cardView != null)
                {
                    this.cardView.BeginUpdate();
                }
				this.gridView.BeginUpdate();
				try
				{
					// The DataSourceChanged handlers are removed during the assignment and
					// gridState reads SettingDataSource meanwhile. The finally block reattaches
					// the handlers and resets the state even if binding throws.
					this.gridView.DataSourceChanged -= new EventHandler(this.ViewDataSourceChanged);
					if (this.cardView != null)
					{
						this.cardView.DataSourceChanged -= new EventHandler(this.ViewDataSourceChanged);
					}
					try
					{
						this.gridState = GridState.SettingDataSource;
						this.gridControl.DataSource = value;
					}
					finally
					{
						this.gridView.DataSourceChanged += new EventHandler(this.ViewDataSourceChanged);
						if (this.cardView != null)
						{
							this.cardView.DataSourceChanged += new EventHandler(this.ViewDataSourceChanged);
						}
						this.gridState = GridState.Normal;
					}

					// Runs while updates are still suspended, so the grid repaints once at
					// EndUpdate.
					this.listChanged(null, null);
				}
				finally
				{
                    if (cardView != null)
                    {
                        this.cardView.EndUpdate();
                    }
					this.gridView.EndUpdate();
				}
			}
		}

		[Category("Toad")]
		[DefaultValue(SettingOverride.False)]
		public SettingOverride ShowBatchPanel
		{
			get
			{
				return this.showBatchPanel;
			}
			// True and False force the batch panel's visibility; UserDefined leaves the decision
			// to updateShowBatchPanel and the global settings.
			set
			{
				this.showBatchPanel = value;

				switch (value)
				{
					case SettingOverride.True:
						this.SetBatchVisible(true);
						break;
					case SettingOverride.False:
						this.SetBatchVisible(false);
						break;

					case SettingOverride.UserDefined:
						this.updateShowBatchPanel();
						break;
				}
			}
		}

	}
}
