/*
 * Edits the `mysql`.`host` entries for one host name: the user checks databases and toggles
 * per-database Y/N privilege flags, and the form turns those choices into SQL. The host table
 * loaded from the connection defines the privilege columns and supplies the rows that already
 * exist, while the database list supplies the checkable databases. Edits are kept in
 * schemaPrivileges, one row per database, and SavePrivilegeRow and ChangePrivilegeRow copy them to
 * and from the privilege check boxes whenever the selected database changes or a box is toggled.
 * GetScript then emits an INSERT or UPDATE for each checked database, a DELETE for each unchecked
 * database that already has a row, and a closing FLUSH PRIVILEGES.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using System.Collections;

namespace Quest.Toad.MySQL.Doe
{
	#region class HostEditForm
	public sealed class HostEditForm : MySQLDoeForm
	{
		#region Fields
		/// <summary>
		/// Name of the database whose flags are shown in clbPrivileges; while it is null,
		/// SavePrivilegeRow writes nothing.
		/// </summary>
		string selectedSchema;
		/// <summary>
		/// Working copy of the privileges: column 0 holds the database name and the other columns
		/// hold "Y" or "N", with the host column of the host table removed.
		/// </summary>
		FastData.FastTable schemaPrivileges;
		HostListTrl hostListTrl;
		/// <summary>
		/// Rows of the host table as loaded; they decide between INSERT, UPDATE and DELETE and
		/// prefill the checks for a known host.
		/// </summary>
		FastData.FastTable alreadyExistingHosts;
		DatabaseListTrl databaseListTrl;
		#endregion

		#region Constructor/Disposing
		public HostEditForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing here stops the list objects' Updated events from calling back into a
			// form that has been disposed.
			Disconnect();

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Initialize

		protected override void Initialize()
		{
			FormHelpTopic = @"Hosts\Defining_Hosts.htm";
			FormHelpFile = "TS10.chm";

			// Initialize clbPrevileges
			clbPrivileges.Items.Clear();
			clbDatabases.Enabled = false;

			// Initialize Schemas
			TrlParser baseTrl = new TrlParser(Global.CurrentConnection.SchemaTrl);
			// Both list objects are built from the base path of the current connection's schema
			// path; the host list must be handled first because HostListTrlUpdated creates
			// schemaPrivileges, which the database step below fills.
			ITrl trl = TrlScheme.CreateTrl(baseTrl.BaseTrl + "/HOST");
			if (trl is HostListTrl)
			{
				hostListTrl = (HostListTrl)trl;
				hostListTrl.Updated += new EventHandler(hostListTrl_Updated);
				HostListTrlUpdated();
			}

			trl = TrlScheme.CreateTrl(baseTrl.BaseTrl + "/DATABASE");
			
			TrlCollection schemas = null;
			
			if (trl is DatabaseListTrl)
			{
				databaseListTrl = (DatabaseListTrl)trl;
				((DatabaseListTrl)databaseListTrl).Updated += new EventHandler(databaseListTrl_Updated);
				clbDatabases.DisplayMember = "Name";
				schemas = databaseListTrl.GetTrls();
				clbDatabases.DataSource = schemas;
			}

			// Rebuilds the working rows so that each database starts with every flag set to "N".
			schemaPrivileges.Clear();
			if (schemas != null)
			{
				foreach (ITrl schema in schemas)
				{
					object[] rowValues = new object[schemaPrivileges.Columns.Count];
					rowValues[0] = schema.Name;
					for (int i = 1; i < schemaPrivileges.Columns.Count; i++)
						rowValues[i] = "N";
                    schemaPrivileges.AddRowAccepted(rowValues);
				}
			}

			// In alter mode, the existing rows for the edited host overwrite these defaults and
			// check their databases.
			if (!IsCreate)
				this.InitializeAlter(this.Trl);

			ChangePrivilegeRow();
		}

		#endregion

		#region delegates

		#region HostListTrl_Updated
		void hostListTrl_Updated(object sender, EventArgs e)
		{
			HostListTrlUpdated();
		}
		#endregion

		#region databaseListTrl_Updated
		/// <summary>
		/// After the database list changes, the working rows are rebuilt from the new list with
		/// only the name filled in, so any unsaved flags are dropped; alter mode then reloads them
		/// from the host table.
		/// </summary>
		void databaseListTrl_Updated(object sender, EventArgs e)
		{
			schemaPrivileges.Clear();
			TrlCollection databases = ((SqlTrl)sender).GetTrls();
			clbDatabases.DataSource = null;
			clbDatabases.DataSource = databases;

			foreach (ITrl database in databases)
			{
				object[] rowValues = new object[schemaPrivileges.Columns.Count];
				rowValues[0] = database.Name;
				schemaPrivileges.AddRowAccepted(rowValues);
			}

			if (!IsCreate)
				this.InitializeAlter(this.Trl);
		}
		#endregion

		#region teHost_TextChanged
		private void teHost_TextChanged(object sender, EventArgs e)
		{
			UpdateTitle();

			if (IsCreate)
			{
				if (editHost.Text.Length > 0)
				{

					// In create mode, typing a name that already has rows prefills its databases
					// and flags, so the script updates those rows instead of inserting them.
					if (AlreadyExists(editHost.Text, null))
					{
						this.InitializeExisting(this.editHost.Text);
					}

					clbDatabases.Enabled = true;
					// Calling the selection handler directly refreshes the privilege boxes and
					// their enabled state for the current selection.
					this.clbDatabases_SelectedIndexChanged(null, null);
				}
				else
				{
					clbDatabases.Enabled = false;;
					clbPrivileges.Enabled = false;
				}
			}
			else
				clbDatabases.Enabled = true;
		}
		#endregion

		#region clbDatabases_SelectedIndexChanged
		private void clbDatabases_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The flags of the previously selected database must be saved before selectedSchema
			// changes, or the boxes would be written into the newly selected row.
			SavePrivilegeRow();
			if (clbDatabases.SelectedItem == null)
			{
				labelPrivileges.Text = Global.GetString(typeof(HostEditForm), "Privileges for {0}:", string.Empty);
				clbPrivileges.Enabled = false;
			}
			else
			{
				// Privilege boxes can be edited only while the selected database is also checked.
				clbPrivileges.Enabled = (clbDatabases.CheckedItems.IndexOf(clbDatabases.SelectedItem) != -1);
				this.selectedSchema = ((ITrl)clbDatabases.SelectedItem).Name;
				labelPrivileges.Text = Global.GetString(typeof(HostEditForm), "Privileges for {0}:", this.selectedSchema);
				ChangePrivilegeRow();
			}
		}
		#endregion

		#region clbPrivileges_ItemCheck
		private void clbPrivileges_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
		{
			SavePrivilegeRow();
		}
		#endregion

		#region clbDatabases_ItemCheck
		private void clbDatabases_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
		{
			// Checking or unchecking a database enables or disables its privilege boxes.
			clbPrivileges.Enabled = e.State == System.Windows.Forms.CheckState.Checked;
		}
		#endregion
		#endregion

		#region GetText

		/// <summary>
		/// Returns validation errors when the host name is empty or no database is checked, and
		/// otherwise returns one notification that carries the whole script.
		/// </summary>
		public override ScriptInfo GetScript()
		{
			ScriptInfo si = new ScriptInfo();

			string host = this.editHost.Text;

			// Checking that required fields has been entered
			if (host.Length == 0)
				si.Errors.Add(new ScriptError(Global.GetString(typeof(HostEditForm), "Missing hostname"), Global.GetString(typeof(HostEditForm), "You have forgotten to specify a hostname"), generalPageControl, this.editHost, null));
			if (clbDatabases.CheckedItems.Count == 0)
				si.Errors.Add(new ScriptError(Global.GetString(typeof(HostEditForm), "Select database"), Global.GetString(typeof(HostEditForm), "At least one database must be selected"), generalPageControl, this.clbDatabases, null));

			// If there are no errors we will construct the sql statement to execute
			if (si.Errors.Count == 0)
			{
				NotificationInfo notificationInfo;
				if (IsCreate)
				{
					// A new host gets a path of type HOST whose schema part is the host name,
					// which InitializeAlter later reads back as the name.
					TrlParser trlParser = new TrlParser(base.Connection.TypeTrl);

					trlParser.Type = "HOST";
					trlParser.Schema = host;

					notificationInfo = new NotificationInfo(ObjectActivity.Create, new HostTrl(trlParser.ToString(), base.Connection));
				}
				else
					notificationInfo = new NotificationInfo(ObjectActivity.Alter, this.Trl);

				foreach (ITrl schema in clbDatabases.CheckedItems)
				{
					if (!AlreadyExists(host, schema.Name))
					{
						// For example, host "build" with database "shop" gives INSERT INTO
						// `mysql`.`host` VALUES ('build', 'shop','Y','N',…); with one quoted flag
						// for each _priv column, in column order.
						notificationInfo.Statement.AppendFormat("INSERT INTO `mysql`.`host` VALUES ('{0}', '{1}'", EscapeSqlLiteral(host), EscapeSqlLiteral(schema.Name));
						this.AppendPrivilegeSql(notificationInfo.Statement, schema, true);
						notificationInfo.Append(");\n");
					}
					else
					{
						// Existing pairs are updated column by column, for example UPDATE
						// `mysql`.`host` set Select_priv='Y', Insert_priv='N' WHERE host='build'
						// and db='shop';
						notificationInfo.Statement.AppendFormat("UPDATE `mysql`.`host` set");
						this.AppendPrivilegeSql(notificationInfo.Statement, schema, false);
						notificationInfo.Statement.AppendFormat(" WHERE host='{0}' and db='{1}'", EscapeSqlLiteral(host), EscapeSqlLiteral(schema.Name));
						notificationInfo.Append(";\n");
					}
				}
				// Walks the whole bound list, not only the checked items, so that existing rows
				// for databases that are now unchecked get deleted.
				foreach (ITrl schema in ((TrlCollection)clbDatabases.DataSource))
				{
					if (clbDatabases.CheckedItems.IndexOf(schema) == -1 && AlreadyExists(host, schema.Name))
					{
						notificationInfo.Statement.AppendFormat("DELETE FROM `mysql`.`host` WHERE host='{0}' and db='{1}';", EscapeSqlLiteral(host), EscapeSqlLiteral(schema.Name));
						notificationInfo.Statement.Append("\n");
						notificationInfo.Statement.Append("\n");
					}
				}
				notificationInfo.Append("FLUSH PRIVILEGES;\n");

				si.NotificationInfo.Add(notificationInfo);
			}
            return si;
        }

        #endregion

        #region EscapeSqlLiteral
        /// <summary>
        /// Doubles each backslash and each single quote, so a'b\c becomes a''b\\c inside the quoted
        /// literal; a null input is returned as null.
        /// </summary>
        static string EscapeSqlLiteral(string value)
        {
            if (value == null)
                return value;
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
        #endregion

        #region InitializeExisting
        /// <summary>
        /// Takes the host name from the schema part of the edited object's path and locks the name
        /// box, then marks its databases and loads the flags of the selected database.
        /// </summary>
        void InitializeAlter(ITrl trl)
		{
			TrlParser trlParser = new TrlParser(trl);
			this.editHost.Text = trlParser.Schema;
			this.editHost.Enabled = false;
			this.alreadyExistingHosts = ((SqlTrl)hostListTrl).FastTable;
			this.InitializeExisting(trlParser.Schema);
			this.clbPrivileges.Enabled = clbDatabases.CheckedItems.IndexOf(this.clbDatabases.SelectedItem) != -1;
			this.selectedSchema = ((ITrl)clbDatabases.SelectedItem).Name;
			this.labelPrivileges.Text = Global.GetString(typeof(HostEditForm), "Privileges for {0}:", this.selectedSchema);
			this.ChangePrivilegeRow();
		}

		/// <summary>
		/// Host table rows are laid out as host, db, flags, and schemaPrivileges lacks the host
		/// column, so flag j of a host row goes to column j-1; for example, row[2] goes to
		/// privilegeRow[1].
		/// </summary>
		void InitializeExisting(string hostName)
		{
			foreach (FastData.FastRow row in alreadyExistingHosts.Rows)
			{
				if (row[0].ToString() == hostName)
				{
					int i = 0;
					// The position in the bound collection is used as the check-list index, which
					// relies on the control showing the collection in its own order.
					foreach (ITrl searchItem in clbDatabases.DataSource as TrlCollection)
					{
						if (searchItem.Name == row[1].ToString())
						{
							clbDatabases.SetItemChecked(i, true);
							break;
						}
						i++;
					}
					foreach (FastData.FastRow privilegeRow in schemaPrivileges.Rows)
					{
						if (row[1].ToString() == privilegeRow[0].ToString())
						{
							for (int j = 2; j < row.ItemArray.Length; j++)
								privilegeRow[j - 1] = row[j];
							break;
						}
					}
				}
			}

			this.ChangePrivilegeRow();
		}
		#endregion

        #region HostListTrlUpdated
        /// <summary>
        /// Rebuilds the layout of schemaPrivileges and the privilege box list from the host table;
        /// when that table has no columns yet, nothing changes.
        /// </summary>
        void HostListTrlUpdated()
        {
            alreadyExistingHosts = ((SqlTrl)hostListTrl).FastTable;
            if (alreadyExistingHosts.Columns.Count == 0)
                return;
            FastData.FastTable previousPrivileges = schemaPrivileges;
            schemaPrivileges = alreadyExistingHosts.Clone();

            // Dropping the host column leaves the database name in column 0, the column that all
            // the lookups by name compare against.
            schemaPrivileges.Columns.Remove("host");
            // Rows already built for the databases are carried over into the new layout.
            if (previousPrivileges != null)
            {
                foreach (FastData.FastRow oldRow in previousPrivileges.Rows)
                {
                    object[] rowValues = new object[schemaPrivileges.Columns.Count];
                    for (int i = 0; i < rowValues.Length; i++)
                        rowValues[i] = i < oldRow.ItemArray.Length ? oldRow[i] : "N";
                    schemaPrivileges.AddRowAccepted(rowValues);
                }
            }
            ArrayList privileges = new ArrayList();
            foreach (FastData.FastColumn column in schemaPrivileges.Columns)
            {
                // Only columns whose names end in "_priv" (case ignored) become check boxes; for
                // example, "Select_priv" is shown as "Select" after the last 5 characters are cut.
                if (column.ColumnName.ToLower().EndsWith("_priv"))
                {
                    column.DefaultValue = "N";
                    column.Caption = (column.ColumnName.Substring(0, column.ColumnName.Length - 5));
                    privileges.Add(column);
                }
            }
            clbPrivileges.DisplayMember = "Caption";
            clbPrivileges.DataSource = privileges;
            clbPrivileges.ColumnWidth = 1;
            clbPrivileges.ColumnWidth = 0;
            if (previousPrivileges != null)
                ChangePrivilegeRow();
        }
        #endregion

        #region SavePrivilegeRow
        /// <summary>
        /// Box i-1 is written to column i, so the order of the privilege boxes has to match columns
        /// 1 onward of schemaPrivileges.
        /// </summary>
        void SavePrivilegeRow()
        {
            if (this.selectedSchema != null)
            {
                foreach (FastData.FastRow row in schemaPrivileges.Rows)
                {
                    if (row[0].ToString() == selectedSchema)
                    {
                        for (int i = 1; i < schemaPrivileges.Columns.Count; i++)
                        {
                            row[i] = clbPrivileges.GetItemChecked(i - 1) ? "Y" : "N";
                        }
                        break;
                    }
                }
            }
        }
        #endregion

        #region ChangePrivilegeRow
        /// <summary>
        /// Loads the flags of selectedSchema into the boxes; if no row has that name, the boxes
        /// keep their current state.
        /// </summary>
        void ChangePrivilegeRow()
        {
            // The check handler is detached while boxes are set, because it would save the
            // half-updated boxes back into the row being read.
            clbPrivileges.ItemCheck -= new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbPrivileges_ItemCheck);
            foreach (FastData.FastRow row in schemaPrivileges.Rows)
            {
                if (row[0].ToString() == selectedSchema)
                {
                    for (int i = 1; i < schemaPrivileges.Columns.Count; i++)
                    {
                        clbPrivileges.SetItemChecked(i - 1, row[i].ToString() == "Y");
                    }
                    break;
                }
            }
            clbPrivileges.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbPrivileges_ItemCheck);
        }
        #endregion

        #region AppendPrivilegeSql
        /// <summary>
        /// Appends only the _priv columns of the row that matches the database, as ,'v' values for
        /// an INSERT or as name='v' pairs separated by commas for an UPDATE.
        /// </summary>
        void AppendPrivilegeSql(StringBuilder sql, ITrl schema, bool isInsert)
        {
            foreach (FastData.FastRow row in schemaPrivileges.Rows)
            {
                if (row[0].ToString() == schema.Name)
                {
                    bool needComa = false;
                    foreach (FastData.FastColumn column in schemaPrivileges.Columns)
                        if (column.ColumnName.EndsWith("_priv", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (isInsert)
                                sql.AppendFormat(",'{0}'", row[column].ToString());
                            else
                            {
                                // The first pair gets no leading comma, and each later pair gets
                                // one.
                                if (needComa)
                                    sql.Append(",");
                                else
                                    needComa = true;
                                sql.AppendFormat(" {0}='{1}'", column.ColumnName, row[column].ToString());
                            }
                        }
                    break;
                }
            }
        }
        #endregion
        #region AlreadyExists
        /// <summary>
        /// A null schemaName matches any row for the host, so this then only asks whether the host
        /// has any rows; the host-name check is exact and case-sensitive.
        /// </summary>
        bool AlreadyExists(string hostName, string schemaName)
        {
            foreach (FastData.FastRow existingRow in alreadyExistingHosts.Rows)
            {
                if (existingRow[0].ToString() == hostName)
                    if (schemaName == null || existingRow[1].ToString() == schemaName)
                        return true;
            }
            return false;
        }
        #endregion

        #region UpdateTitle
        private void UpdateTitle()
		{
			this.Text = Global.GetString(typeof(HostEditForm), "Host - {0}", editHost.Text);
		}
		#endregion

		#region TrlType
		protected override Type TrlType
		{
			get
			{
				return typeof(HostTrl);
			}
		}
		#endregion

		// -----------------------------------------------------------
		#region Member Fields and Properties

		// ===========================================================
		#region barManager1

		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraEditors.TextEdit editHost;
		private System.Windows.Forms.Label labelHost;
		private System.Windows.Forms.Label labelDatabases;
		private System.Windows.Forms.Label labelPrivileges;

		private DevExpress.XtraEditors.CheckedListBoxControl clbDatabases;
		private DevExpress.XtraEditors.CheckedListBoxControl clbPrivileges;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarButtonItem bbiEnableAll;
		private DevExpress.XtraBars.BarButtonItem bbiDisableAll;
		private Quest.Toad.Doe.Base.DoePageControl generalPageControl;
		#endregion
		// ===========================================================

		// ===========================================================
		#region components
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
		// ===========================================================

		#endregion
		// -----------------------------------------------------------
		#region Designer generated code

		// ===========================================================
		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostEditForm));
			this.editHost = new DevExpress.XtraEditors.TextEdit();
			this.clbDatabases = new DevExpress.XtraEditors.CheckedListBoxControl();
			this.labelHost = new System.Windows.Forms.Label();
			this.labelDatabases = new System.Windows.Forms.Label();
			this.labelPrivileges = new System.Windows.Forms.Label();
			this.clbPrivileges = new DevExpress.XtraEditors.CheckedListBoxControl();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
			this.bbiEnableAll = new DevExpress.XtraBars.BarButtonItem();
			this.bbiDisableAll = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.generalPageControl = new Quest.Toad.Doe.Base.DoePageControl();
			((System.ComponentModel.ISupportInitialize)(this.editHost.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clbDatabases)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clbPrivileges)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			this.generalPageControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// editHost
			// 
			resources.ApplyResources(this.editHost, "editHost");
			this.helpTopicProvider.SetHelpFile(this.editHost, "");
			this.helpTopicProvider.SetHelpTopic(this.editHost, "");
			this.editHost.Name = "editHost";
			this.editHost.TextChanged += new System.EventHandler(this.teHost_TextChanged);
			// 
			// clbDatabases
			// 
			resources.ApplyResources(this.clbDatabases, "clbDatabases");
			this.helpTopicProvider.SetHelpFile(this.clbDatabases, "");
			this.helpTopicProvider.SetHelpTopic(this.clbDatabases, "");
			this.clbDatabases.Name = "clbDatabases";
			this.clbDatabases.SelectedIndexChanged += new System.EventHandler(this.clbDatabases_SelectedIndexChanged);
			this.clbDatabases.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbDatabases_ItemCheck);
			// 
			// labelHost
			// 
			this.helpTopicProvider.SetHelpFile(this.labelHost, "");
			this.helpTopicProvider.SetHelpTopic(this.labelHost, "");
			resources.ApplyResources(this.labelHost, "labelHost");
			this.labelHost.Name = "labelHost";
			this.toolTip.SetSuperTip(this.labelHost, null);
			this.labelHost.TabStop = true;
			// 
			// labelDatabases
			// 
			this.helpTopicProvider.SetHelpFile(this.labelDatabases, "");
			this.helpTopicProvider.SetHelpTopic(this.labelDatabases, "");
			resources.ApplyResources(this.labelDatabases, "labelDatabases");
			this.labelDatabases.Name = "labelDatabases";
			this.toolTip.SetSuperTip(this.labelDatabases, null);
			this.labelDatabases.TabStop = true;
			// 
			// labelPrivileges
			// 
			resources.ApplyResources(this.labelPrivileges, "labelPrivileges");
			this.helpTopicProvider.SetHelpFile(this.labelPrivileges, "");
			this.helpTopicProvider.SetHelpTopic(this.labelPrivileges, "");
			this.labelPrivileges.Name = "labelPrivileges";
			this.toolTip.SetSuperTip(this.labelPrivileges, null);
			this.labelPrivileges.TabStop = true;
			// 
			// clbPrivileges
			// 
			resources.ApplyResources(this.clbPrivileges, "clbPrivileges");
			this.clbPrivileges.CheckOnClick = true;
			this.helpTopicProvider.SetHelpFile(this.clbPrivileges, "");
			this.helpTopicProvider.SetHelpTopic(this.clbPrivileges, "");
			this.clbPrivileges.MultiColumn = true;
			this.clbPrivileges.Name = "clbPrivileges";
			this.barManager1.SetPopupContextMenu(this.clbPrivileges, this.popupMenu1);
			this.clbPrivileges.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbPrivileges_ItemCheck);
			// 
			// barManager1
			// 
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiEnableAll,
            this.bbiDisableAll});
			this.barManager1.MaxItemId = 2;
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiEnableAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDisableAll)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// bbiEnableAll
			// 
			resources.ApplyResources(this.bbiEnableAll, "bbiEnableAll");
			this.bbiEnableAll.Id = 0;
			this.bbiEnableAll.Name = "bbiEnableAll";
			this.bbiEnableAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiEnableAll_ItemClick);
			// 
			// bbiDisableAll
			// 
			resources.ApplyResources(this.bbiDisableAll, "bbiDisableAll");
			this.bbiDisableAll.Id = 1;
			this.bbiDisableAll.Name = "bbiDisableAll";
			this.bbiDisableAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDisableAll_ItemClick);
			// 
			// barDockControlTop
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			this.toolTip.SetSuperTip(this.barDockControlTop, null);
			// 
			// barDockControlBottom
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			this.toolTip.SetSuperTip(this.barDockControlBottom, null);
			// 
			// barDockControlLeft
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			this.toolTip.SetSuperTip(this.barDockControlLeft, null);
			// 
			// barDockControlRight
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			this.toolTip.SetSuperTip(this.barDockControlRight, null);
			// 
			// generalPageControl
			// 
			this.generalPageControl.Controls.Add(this.clbPrivileges);
			this.generalPageControl.Controls.Add(this.clbDatabases);
			this.generalPageControl.Controls.Add(this.labelPrivileges);
			this.generalPageControl.Controls.Add(this.editHost);
			this.generalPageControl.Controls.Add(this.labelDatabases);
			this.generalPageControl.Controls.Add(this.labelHost);
			this.generalPageControl.Controls.Add(this.barDockControlLeft);
			this.generalPageControl.Controls.Add(this.barDockControlRight);
			this.generalPageControl.Controls.Add(this.barDockControlBottom);
			this.generalPageControl.Controls.Add(this.barDockControlTop);
			resources.ApplyResources(this.generalPageControl, "generalPageControl");
			this.helpTopicProvider.SetHelpFile(this.generalPageControl, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this.generalPageControl, @"Hosts\Defining_Hosts.htm");
			this.generalPageControl.ImageIndex = 44;
			this.generalPageControl.Name = "generalPageControl";
			this.generalPageControl.ShowLabel = false;
			this.generalPageControl.ShowPage = true;
			this.toolTip.SetSuperTip(this.generalPageControl, null);
			// 
			// HostEditForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.generalPageControl);
			this.helpTopicProvider.SetHelpFile(this, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this, @"Hosts\Defining_Hosts.htm");
			this.Name = "HostEditForm";
			this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.generalPageControl});
			this.ShowRefresh = false;
			this.ShowSqlPage = true;
			this.toolTip.SetSuperTip(this, null);
			this.Shown += new System.EventHandler(this.HostEditForm_Shown);
			this.Controls.SetChildIndex(this.generalPageControl, 0);
			((System.ComponentModel.ISupportInitialize)(this.editHost.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clbDatabases)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clbPrivileges)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			this.generalPageControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Disconnect
		/// <summary>
		/// Each handler removed here is one that Initialize attached, matched by its delegate
		/// target and method.
		/// </summary>
		void Disconnect()
		{
			if (hostListTrl != null)
				hostListTrl.Updated -= new EventHandler(hostListTrl_Updated);

			if(databaseListTrl != null)
				((DatabaseListTrl)databaseListTrl).Updated -= new EventHandler(databaseListTrl_Updated);
		}
		#endregion

		#region HostEditForm_Shown
		private void HostEditForm_Shown(object sender, EventArgs e)
		{
			this.editHost.Focus();
		}
		#endregion

		#region SetPrivs
		/// <summary>
		/// Sets every flag of the selected database both in its row and in its boxes, with the
		/// check handler detached so that each change does not trigger a save.
		/// </summary>
		void SetPrivs(bool val)
		{
			clbPrivileges.ItemCheck -= new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbPrivileges_ItemCheck);
			foreach (FastData.FastRow row in schemaPrivileges.Rows)
			{
				if (row[0].ToString() == selectedSchema)
				{
					for (int i = 1; i < schemaPrivileges.Columns.Count; i++)
					{
						clbPrivileges.SetItemChecked(i - 1, val);
						row[i] = val ? "Y" : "N";
					}
					break;
				}
			}
			clbPrivileges.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbPrivileges_ItemCheck);
		}
		#endregion

		private void bbiEnableAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SetPrivs(true);
		}

		private void bbiDisableAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SetPrivs(false);
		}
	}
	#endregion
}
