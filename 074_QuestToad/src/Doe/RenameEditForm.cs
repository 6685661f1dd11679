/*
 * Shows a grid where the user gives new names to one or more database objects, then turns those
 * names into rename SQL. Initialize adds one table row per object and records the link from object
 * to row in trlToRow. GetScript later reads each row's new name through that link and builds drop
 * and create notifications that carry the SQL. After the script has run,
 * BackgroundExecutionFinished uses the renamed object that GetScript left in renamedTrl to
 * reselect it in an object palette, then clears the field.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;

using Quest.Toad.Gui.Confirmations;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Gui;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace Quest.Toad.Doe
{
	public class RenameEditForm : BaseDoeForm
	{
        /// <summary>
        /// Set by GetScript to the renamed form of the last object it processed, read by
        /// TrySetObjectPaletteActiveTrl, and cleared once background execution finishes.
        /// </summary>
        private ITrl renamedTrl;

        private System.ComponentModel.Container components = null;
        private Quest.Toad.Doe.Base.DoePageControl doePageControl;
        protected DevExpress.XtraGrid.GridControl gridControl;
        protected DevExpress.XtraGrid.Views.Grid.GridView gridView;
        protected DevExpress.XtraGrid.Columns.GridColumn oldNameColumn;
        protected DevExpress.XtraGrid.Columns.GridColumn newNameColumn;
        protected DataTable table = new DataTable();
        /// <summary>
        /// Maps each object in Trls to its DataRow; Initialize fills it and GetScript reads it, so
        /// Initialize must run before any script is built.
        /// </summary>
        protected Hashtable trlToRow = new Hashtable();
        protected DevExpress.XtraEditors.LabelControl pageLabel;
        protected DevExpress.XtraGrid.Columns.GridColumn includeColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridColumn descriptionColumn;
        
        public RenameEditForm()
		{
			InitializeComponent();

            // The size of this control was becoming too small, requiring scroll functionality to view
            // all of the buttons.  More importantly, sometimes the user realized that they were 
            // missing the list of objects being renamed, which required scrolling.  This is clearly
            // a problem.
            this.MinimumSize = new System.Drawing.Size(500, 300);

			// GetScript reads the new name by position 1, so NEWNAME must stay the second column
			// added.
			table.Columns.Add("OLDNAME");
			table.Columns.Add("NEWNAME");
			table.Columns.Add("DESCRIPTION");
			table.Columns.Add("INCLUDE", typeof(bool));
            // gridView_ShowingEditor reads EDITABLEROW; rows added by Initialize leave it empty,
            // which keeps those rows editable.
            table.Columns.Add("EDITABLEROW", typeof(bool));
            table.Columns.Add("OBJECT");
			gridControl.DataSource = table;

			gridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView_ShowingEditor);
		}

        /// <summary>
        /// Cancel editing of non editable rows.
        /// </summary>
        private void gridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridView view = (GridView)sender;
            System.Data.DataRowView row = view.GetRow(view.FocusedRowHandle) as System.Data.DataRowView;
            bool editable = false;
            // Editing is cancelled only when EDITABLEROW holds false; with no focused row, or a
            // null or DBNull value, e.Cancel stays false and the editor opens.
            if (row != null && row["EDITABLEROW"] != null && row["EDITABLEROW"] != DBNull.Value)
                editable = !(bool)row["EDITABLEROW"];
            e.Cancel = editable;
        }

        protected override void NotifySuccess()
        {
            ConfirmationForm.Show(Confirmations.DatabaseObjectCreated, ConfirmationButtons.OK, Global.ApplicationTitle, Global.GetString(typeof (RenameEditForm), "Objects successfully renamed"));
        }

        protected override bool HandleMultipleTrls
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Accepts only objects on this form's connection that can produce a renamed counterpart.
        /// </summary>
        protected override bool HandleType(ITrl trl)
		{
            return trl.Connection == Connection && trl is ITrlRename;
		}

		public override ScriptInfo GetScript()
		{
			ScriptInfo info = new ScriptInfo();
			foreach (ITrl oldTrl in Trls)
			{
                ITrlRename subject = (ITrlRename)oldTrl;
                DataRow row = (DataRow)trlToRow[oldTrl];
                // Index 1 is the NEWNAME column as added in the constructor.
                string newName = (string)row[1];
                renamedTrl = subject.GetRenamedTrl(newName);
                // When the new name gives the same location, for example when the name is left
                // unchanged, no notification is added for that object, so an untouched grid yields
                // an empty script.
                if (renamedTrl.Location != oldTrl.Location)
                {
                    // A rename is reported as a drop of the old object followed by a create of the
                    // new one, and the create entry carries the rename SQL.
                    info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.Drop, oldTrl));
                    NotificationInfo createInfo = new NotificationInfo(ObjectActivity.Create, renamedTrl);
                    string sql = subject.GetRenameSQL(newName);
                    createInfo.Append(sql);
                    // Makes sure the appended SQL always ends with a line break.
                    if (!sql.EndsWith("\n"))
                        createInfo.Append("\n");
                    info.NotificationInfo.Add(createInfo);
                }
			}
			return info;
		}

        protected override void BackgroundExecutionFinished(object sender, ScriptEngineDoneArgs e)
        {
            base.BackgroundExecutionFinished(sender, e);
            
            // DatabaseBrowserForm object palette
            DatabaseBrowserForm bf = Global.MainForm.ActiveDocument as DatabaseBrowserForm;
            if (bf!=null)
            {
                TrySetObjectPaletteActiveTrl(bf.ObjectPalette);
            }
            // tool window object palette
            ObjectPaletteControl obc = Global.MainForm.FindOpenedToolWin(typeof (ObjectPaletteControl)) as ObjectPaletteControl;
            TrySetObjectPaletteActiveTrl(obc);
            
            // Just to make sure we don't accidentially set the object palette selection to nothing.
            renamedTrl = null;
        }

        private void TrySetObjectPaletteActiveTrl(ObjectPaletteControl objectPalette)
        {
            // The palette is reselected only for a single-object rename on the same connection,
            // and only when the palette's last location matches the old object, so a palette
            // showing some other object is left alone.
            if (objectPalette != null && renamedTrl != null && 
                objectPalette.Connection == renamedTrl.Connection &&
                Trls.Count == 1 &&
                objectPalette.LastLocation == Trls[0].ToString())
            {
                objectPalette.SetActiveTrl(renamedTrl);
            }
        }

        protected override void Initialize()
		{
			foreach (ITrl trl in Trls){
                // The scheme for the object's location supplies both the name shown in the first
                // column and the quoting rules.
                TrlScheme scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(trl.Location));
                string databaseTypeName = scheme.GetObjectName(trl, scheme);
                string unquotedTrlName;
                // The name placed in the editable column goes through the scheme's Quote when it
                // needs quoting in SQL; otherwise it is used as is.
                if (scheme.NeedsQuoteInSql(trl.Connection, trl.Name))
                    unquotedTrlName = scheme.Quote(trl.Connection, trl.Name, true);
                else
                    unquotedTrlName = trl.Name;
				// Only the first two columns get values; DESCRIPTION, INCLUDE, EDITABLEROW and
				// OBJECT stay empty.
				DataRow row = table.Rows.Add(new object[] { databaseTypeName, unquotedTrlName});
				trlToRow[trl] = row;
			}

			// Set focus to the new name column
			gridControl.Focus();
			// Focuses the first row's new-name cell and opens its editor, so the user can start
			// typing straight away.
			gridView.FocusedRowHandle = 0;
			gridView.FocusedColumn = newNameColumn;
			gridView.ShowEditor();

			if (gridView.ActiveEditor != null)
			{
				gridView.ActiveEditor.Focus();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null) 
				{
					components.Dispose();
				}
				// The table is created by this form, so it is disposed here along with the
				// designer components.
				table.Dispose();
                renamedTrl = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameEditForm));
            this.doePageControl = new Quest.Toad.Doe.Base.DoePageControl();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.includeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.oldNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.newNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pageLabel = new DevExpress.XtraEditors.LabelControl();
            this.descriptionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.doePageControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, (string[])null);
            // 
            // doePageControl
            // 
            resources.ApplyResources(this.doePageControl, "doePageControl");
            this.helpTopicProvider.SetHelpFile(this.doePageControl, "");
            this.helpTopicProvider.SetHelpTopic(this.doePageControl, "");
            this.doePageControl.ImageIndex = 44;
            this.doePageControl.Name = "doePageControl";
            this.doePageControl.ShowLabel = false;
            this.doePageControl.ShowPage = true;
            this.doePageControl.Controls.Add(this.gridControl);
            this.doePageControl.Controls.Add(this.pageLabel);
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            this.helpTopicProvider.SetHelpFile(this.gridControl, "");
            this.helpTopicProvider.SetHelpTopic(this.gridControl, "");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.includeColumn,
            this.descriptionColumn,
            this.oldNameColumn,
            this.newNameColumn});
            this.globalImageListManager.SetGlobalImages(this.gridView, (string[])null);
            this.gridView.GridControl = this.gridControl;
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            // 
            // includeColumn
            // 
            resources.ApplyResources(this.includeColumn, "includeColumn");
            this.includeColumn.ColumnEdit = this.repositoryItemCheckEdit1;
            this.includeColumn.FieldName = "INCLUDE";
            this.includeColumn.Name = "includeColumn";
            this.includeColumn.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.globalImageListManager.SetGlobalImages(this.repositoryItemCheckEdit1, (string[])null);
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // oldNameColumn
            // 
            resources.ApplyResources(this.oldNameColumn, "oldNameColumn");
            this.oldNameColumn.FieldName = "OLDNAME";
            this.oldNameColumn.Name = "oldNameColumn";
            this.oldNameColumn.OptionsColumn.AllowEdit = false;
            this.oldNameColumn.OptionsColumn.ReadOnly = true;
            // 
            // newNameColumn
            // 
            resources.ApplyResources(this.newNameColumn, "newNameColumn");
            this.newNameColumn.FieldName = "NEWNAME";
            this.newNameColumn.Name = "newNameColumn";
            // 
            // pageLabel
            // 
            this.pageLabel.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pageLabel.Appearance.BackColor")));
            this.pageLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("pageLabel.Appearance.Font")));
            this.pageLabel.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("pageLabel.Appearance.ForeColor")));
            this.pageLabel.Appearance.Image = global::Quest.Toad.Properties.Resources.tip32x32;
            this.pageLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pageLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.pageLabel, "pageLabel");
            this.pageLabel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.helpTopicProvider.SetHelpFile(this.pageLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.pageLabel, "");
            this.pageLabel.Name = "pageLabel";
            this.pageLabel.TabStop = true;
            // 
            // descriptionColumn
            // 
            resources.ApplyResources(this.descriptionColumn, "descriptionColumn");
            this.descriptionColumn.FieldName = "DESCRIPTION";
            this.descriptionColumn.Name = "descriptionColumn";
            // 
            // RenameEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.doePageControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "RenameEditForm";
            this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.doePageControl});
            this.ShowRefresh = false;
            this.ShowSqlPage = true;
            this.Controls.SetChildIndex(this.doePageControl, 0);
            this.doePageControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
