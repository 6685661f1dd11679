/*
 * Shows a timed, refreshing list of server sessions for one MySQL connection, with a header panel,
 * an optional InnoDB status text and a command to kill the selected sessions. The constructor
 * builds the DataTable bound to the grid, restores splitter and filter state from MySQLSettings,
 * fills the connection combo, runs one refresh and starts the timer, and Dispose writes that state
 * back. A timer tick, a connection or filter change, or a kill reruns updateTimer_Tick, which
 * rebuilds the table from the process list and restores focus and selection by session ID. Init
 * must have built the static Sql statements before any refresh runs. NotificationManager
 * connection events keep the combo's list of MySQL connections current.
 */
using System;
using System.Threading;

namespace Quest.Toad.MySQL.Session
{
	public sealed class SessionControl : Quest.Toad.Gui.ToolWinControl, Notification.IConnectionEventSink
	{
		private System.Windows.Forms.RichTextBox innoDBtext;
		private NJFLib.Controls.CollapsibleSplitter innoDBSplitter;
		private Quest.Toad.MySQL.Session.SessionHeaderControl headerControl;
		private NJFLib.Controls.CollapsibleSplitter headerSplitter;
		private Quest.Toad.Grid.ToadGridControl sessionList;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar;
		private DevExpress.XtraBars.BarEditItem refreshItem;
		private System.Windows.Forms.Timer updateTimer;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit refreshEdit;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Table bound to sessionList; its column order matches the row arrays built in
		/// updateTimer_Tick, and column 0 holds the session ID that focus, selection and kill read
		/// back as decimal.
		/// </summary>
		private System.Data.DataTable processList;
		private DevExpress.XtraBars.BarStaticItem refreshLabelItem;
		private DevExpress.XtraBars.BarEditItem connectionItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox connectionEdit;
		private DevExpress.XtraBars.BarButtonItem killItem;
		private DevExpress.XtraBars.BarEditItem filterItem;
		private DevExpress.XtraBars.BarStaticItem connectionLabelItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox filterEdit;
		/// <summary>
		/// Built once by Init and shared by every instance.
		/// </summary>
		private static Quest.Toad.Db.Sql ProcessListSql;
		private static Quest.Toad.Db.Sql InnoDBStatusSql;
		private static Quest.Toad.Db.Sql KillSessionSql;

		public SessionControl()
		{
			InitializeComponent();
			processList = new System.Data.DataTable();
			System.Data.DataColumn column;
			// ID and Time are typed decimal so the grid sorts them as numbers and row[0] can be
			// cast to decimal.
			column = processList.Columns.Add(Util.Global.GetString(typeof(SessionControl), "ID"));
			column.DataType = typeof (decimal);
			processList.Columns.Add(Util.Global.GetString(typeof(SessionControl), "User"));
			processList.Columns.Add(Util.Global.GetString(typeof(SessionControl), "Host"));
			processList.Columns.Add(Util.Global.GetString(typeof(SessionControl), "Database"));
			processList.Columns.Add(Util.Global.GetString(typeof(SessionControl), "Activity"));
			column = processList.Columns.Add(Util.Global.GetString(typeof(SessionControl), "Time"));
			column.DataType = typeof (decimal);
			processList.Columns.Add(Util.Global.GetString(typeof(SessionControl), "Query [State]"));

			headerSplitter.MinSize = headerControl.Height;
			if(!MySQLSettings.Instance.TuningHeaderExpanded)
			{
				headerSplitter.Collapse();
			}
			if(!MySQLSettings.Instance.TuningStatusExpanded)
			{
				innoDBSplitter.Collapse();
			}


			sessionList.DataSource = processList;
			// column still refers to Time, the last column assigned, so the grid starts out sorted
			// by Time.
			sessionList.GridView.Columns[column.ColumnName].SortIndex = 0;

			// Only MySQL connections are added, after the single item the designer loads from
			// resources, which the Connection property maps to the current global connection.
			foreach(Db.Connection cnn in Util.Global.Connections)
			{
				if(cnn is Quest.Toad.MySQL.MySQLConnection)
				{
					connectionEdit.Items.Add(cnn);
				}
			}

			if(MySQLSettings.Instance.TuningFilterAll)
			{
				filterItem.EditValue = Util.Global.GetString(typeof(SessionControl), "All");
			}
			else
			{
				filterItem.EditValue = Util.Global.GetString(typeof(SessionControl), "Active");
			}

			try
			{
				// Sets the interval from the default of 5 before the first tick; a failure here is
				// reported instead of escaping the constructor.
				refreshItem_EditValueChanged(null, null);
				updateTimer_Tick(null, null);
				updateTimer.Start();
			}
			catch(Exception x)
			{
				Notification.NotificationManager.Exception(this, x);
			}

			Notification.NotificationManager.AddSubscriber(this);
		}

		protected override void Dispose(bool disposing)
		{
			Notification.NotificationManager.RemoveSubscriber(this);

			// TuningFilterAll is true only when the filter shows the localized "All" text.
			MySQLSettings.Instance.TuningHeaderExpanded = !headerSplitter.IsCollapsed;
			MySQLSettings.Instance.TuningStatusExpanded = !innoDBSplitter.IsCollapsed;
			MySQLSettings.Instance.TuningFilterAll = filterItem.EditValue.Equals(Util.Global.GetString(typeof(SessionControl), "All"));

			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Toad.MySQL.Session.SessionControl));
            this.innoDBtext = new System.Windows.Forms.RichTextBox();
            this.innoDBSplitter = new NJFLib.Controls.CollapsibleSplitter();
            this.headerControl = new Quest.Toad.MySQL.Session.SessionHeaderControl();
            this.headerSplitter = new NJFLib.Controls.CollapsibleSplitter();
            this.barManager = new DevExpress.XtraBars.BarManager();
            this.bar = new DevExpress.XtraBars.Bar();
            this.killItem = new DevExpress.XtraBars.BarButtonItem();
            this.filterItem = new DevExpress.XtraBars.BarEditItem();
            this.filterEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.refreshLabelItem = new DevExpress.XtraBars.BarStaticItem();
            this.refreshItem = new DevExpress.XtraBars.BarEditItem();
            this.refreshEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.connectionLabelItem = new DevExpress.XtraBars.BarStaticItem();
            this.connectionItem = new DevExpress.XtraBars.BarEditItem();
            this.connectionEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.sessionList = new Quest.Toad.Grid.ToadGridControl();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.refreshEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // innoDBtext
            // 
            resources.ApplyResources(this.innoDBtext, "innoDBtext");
            this.helpTopicProvider.SetHelpFile(this.innoDBtext, "");
            this.helpTopicProvider.SetHelpTopic(this.innoDBtext, "");
            this.innoDBtext.Name = "innoDBtext";
            this.innoDBtext.ReadOnly = true;
            // 
            // innoDBSplitter
            // 
            this.innoDBSplitter.AnimationDelay = 20;
            this.innoDBSplitter.AnimationStep = 20;
            this.innoDBSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.innoDBSplitter.ControlToHide = this.innoDBtext;
            resources.ApplyResources(this.innoDBSplitter, "innoDBSplitter");
            this.innoDBSplitter.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.innoDBSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.innoDBSplitter, "");
            this.innoDBSplitter.HotColor = System.Drawing.Color.Lavender;
            this.innoDBSplitter.Name = "innoDBSplitter";
            this.innoDBSplitter.TabStop = false;
            this.innoDBSplitter.UseAnimations = false;
            this.innoDBSplitter.VisualStyle = NJFLib.Controls.VisualStyles.Toad;
            // 
            // headerControl
            // 
            resources.ApplyResources(this.headerControl, "headerControl");
            this.helpTopicProvider.SetHelpFile(this.headerControl, "");
            this.helpTopicProvider.SetHelpTopic(this.headerControl, "");
            this.headerControl.Name = "headerControl";
            // 
            // headerSplitter
            // 
            this.headerSplitter.AnimationDelay = 20;
            this.headerSplitter.AnimationStep = 20;
            this.headerSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.headerSplitter.ControlToHide = this.headerControl;
            resources.ApplyResources(this.headerSplitter, "headerSplitter");
            this.headerSplitter.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.headerSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.headerSplitter, "");
            this.headerSplitter.HotColor = System.Drawing.Color.Lavender;
            this.headerSplitter.Name = "headerSplitter";
            this.headerSplitter.TabStop = false;
            this.headerSplitter.UseAnimations = false;
            this.headerSplitter.VisualStyle = NJFLib.Controls.VisualStyles.Toad;
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowMoveBarOnToolbar = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImageList(this.barManager, ((System.Collections.Specialized.StringCollection)(resources.GetObject("barManager.GlobalImageList"))));
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.refreshItem,
            this.refreshLabelItem,
            this.connectionLabelItem,
            this.connectionItem,
            this.killItem,
            this.filterItem});
            this.barManager.MaxItemId = 9;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.refreshEdit,
            this.connectionEdit,
            this.filterEdit});
            // 
            // bar
            // 
            this.bar.BarName = "Custom 1";
            this.bar.DockCol = 0;
            this.bar.DockRow = 0;
            this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.killItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.filterItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.refreshLabelItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.refreshItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.connectionLabelItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.connectionItem)});
            this.bar.OptionsBar.AllowQuickCustomization = false;
            this.bar.OptionsBar.DisableClose = true;
            this.bar.OptionsBar.DisableCustomization = true;
            this.bar.OptionsBar.DrawDragBorder = false;
            this.bar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar, "bar");
            // 
            // killItem
            // 
            this.killItem.Id = 5;
            this.killItem.ImageIndex = 152;
            this.killItem.Name = "killItem";
            this.killItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.killItem_ItemClick);
            // 
            // filterItem
            // 
            resources.ApplyResources(this.filterItem, "filterItem");
            this.filterItem.Edit = this.filterEdit;
            this.filterItem.Id = 8;
            this.filterItem.Name = "filterItem";
            this.filterItem.Width = 60;
            this.filterItem.EditValueChanged += new System.EventHandler(this.filterItem_EditValueChanged);
            // 
            // filterEdit
            // 
            resources.ApplyResources(this.filterEdit, "filterEdit");
            this.filterEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.filterEdit.Items.AddRange(new object[] {
            resources.GetString("filterEdit.Items"),
            resources.GetString("filterEdit.Items1")});
            this.filterEdit.Name = "filterEdit";
            this.filterEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // refreshLabelItem
            // 
            this.refreshLabelItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.refreshLabelItem, "refreshLabelItem");
            this.refreshLabelItem.Id = 1;
            this.refreshLabelItem.Name = "refreshLabelItem";
            this.refreshLabelItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // refreshItem
            // 
            resources.ApplyResources(this.refreshItem, "refreshItem");
            this.refreshItem.Edit = this.refreshEdit;
            this.refreshItem.EditValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.refreshItem.Id = 0;
            this.refreshItem.Name = "refreshItem";
            this.refreshItem.EditValueChanged += new System.EventHandler(this.refreshItem_EditValueChanged);
            // 
            // refreshEdit
            // 
            resources.ApplyResources(this.refreshEdit, "refreshEdit");
            this.refreshEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.refreshEdit.MaxValue = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.refreshEdit.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.refreshEdit.Name = "refreshEdit";
            // 
            // connectionLabelItem
            // 
            this.connectionLabelItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.connectionLabelItem, "connectionLabelItem");
            this.connectionLabelItem.Id = 2;
            this.connectionLabelItem.Name = "connectionLabelItem";
            this.connectionLabelItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // connectionItem
            // 
            resources.ApplyResources(this.connectionItem, "connectionItem");
            this.connectionItem.Edit = this.connectionEdit;
            this.connectionItem.EditValue = "Current";
            this.connectionItem.Id = 4;
            this.connectionItem.Name = "connectionItem";
            this.connectionItem.Width = 100;
            this.connectionItem.EditValueChanged += new System.EventHandler(this.connectionItem_EditValueChanged);
            // 
            // connectionEdit
            // 
            resources.ApplyResources(this.connectionEdit, "connectionEdit");
            this.connectionEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.connectionEdit.Items.AddRange(new object[] {
            resources.GetString("connectionEdit.Items")});
            this.connectionEdit.Name = "connectionEdit";
            this.connectionEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barDockControlTop
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            // 
            // barDockControlBottom
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            // 
            // barDockControlLeft
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            // 
            // barDockControlRight
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            // 
            // sessionList
            // 
            this.sessionList.AllowCardView = true;
            this.sessionList.AllowFilter = Quest.Toad.Grid.SettingOverride.Show;
            this.sessionList.AllowFooter = Quest.Toad.Grid.SettingOverride.Hide;
            this.sessionList.AllowGridView = true;
            this.sessionList.AllowGroup = Quest.Toad.Grid.SettingOverride.Hide;
            this.sessionList.AllowOpenInReportDesigner = true;
            this.sessionList.AllowOpenInTableBrowser = true;
            this.sessionList.AllowSaveToXSD = true;
            this.sessionList.AllowSort = Quest.Toad.Grid.SettingOverride.Hide;
            this.sessionList.AutoBestFit = Quest.Toad.Grid.SettingOverride.Hide;
            this.sessionList.AutoPopulateColumns = true;
            this.sessionList.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.sessionList.ColumnAutoWidth = true;
            this.sessionList.Connection = null;
            this.sessionList.DataSource = null;
            resources.ApplyResources(this.sessionList, "sessionList");
            this.sessionList.Editable = false;
            this.sessionList.ForceReadAll = false;
            this.helpTopicProvider.SetHelpFile(this.sessionList, "");
            this.helpTopicProvider.SetHelpTopic(this.sessionList, "");
            this.sessionList.Name = "sessionList";
            this.sessionList.ShowContextMenu = true;
            this.sessionList.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.Show;
            this.sessionList.ShowNavigatorPanelEditButtons = true;
            this.sessionList.UseEmbeddedNavigator = false;
            // 
            // updateTimer
            // 
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // SessionControl
            // 
            this.Controls.Add(this.sessionList);
            this.Controls.Add(this.headerSplitter);
            this.Controls.Add(this.innoDBSplitter);
            this.Controls.Add(this.headerControl);
            this.Controls.Add(this.innoDBtext);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Advanced_Admin\\Session_Monitor.htm");
            this.Name = "SessionControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.refreshEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionEdit)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The InnoDB statement gets a second text registered against version 4.1.2. In the KILL
		/// text, the ? takes the ID string that killItem_ItemClick passes to Execute.
		/// </summary>
		public static void Init()
		{
			ProcessListSql = new Quest.Toad.Db.Sql(typeof(SessionControl), "ProcessList", "List processes",
				"SHOW FULL PROCESSLIST", // 3.0
				"MySQL", "3.0");

			InnoDBStatusSql = new Quest.Toad.Db.Sql(typeof(SessionControl), "InnoDBStatus", "Show INNODB status",
				"SHOW INNODB STATUS", // 3.0
				"MySQL", "3.0");
			InnoDBStatusSql.Add("SHOW ENGINE INNODB STATUS", // 4.1.2
				"MySQL", "4.1.2");

			KillSessionSql = new Quest.Toad.Db.Sql(typeof(SessionControl), "KillSessions", "Kill a session",
				"KILL {{Unquote(?)}}", // 3.0
				"MySQL", "3.0");
		}

		/// <summary>
		/// A Connection object chosen in the combo wins; any other value, such as the resource
		/// item, falls back to Util.Global.CurrentConnection, so the monitored connection follows
		/// the global one.
		/// </summary>
		private Quest.Toad.Db.Connection Connection
		{
			get
			{
				if(connectionItem.EditValue is Quest.Toad.Db.Connection)
				{
					return (Quest.Toad.Db.Connection)connectionItem.EditValue;
				}
				else
				{
					return Util.Global.CurrentConnection;
				}
			}
		}

		private void refreshItem_EditValueChanged(object sender, System.EventArgs e)
		{
			// Seconds become milliseconds: the spin range of 1 to 3600 gives 1000 to 3,600,000 ms.
			// Decimal.ToInt32 truncates, so 2.7 gives 2000.
			updateTimer.Interval = Decimal.ToInt32((decimal)refreshItem.EditValue) * 1000;
		}

		private void updateTimer_Tick(object sender, System.EventArgs e)
		{
			if(Connection is MySQLConnection)
			{
				Quest.Toad.Db.Connection cnn = Connection;
				System.Data.IDbConnection rawCnn = cnn.Db();
				object syncObject = cnn.SyncObject(rawCnn);
				// TryEnter followed at once by Exit only tests whether another user holds the
				// connection's sync object; if it is held, this tick is skipped and the raw
				// connection is released.
				if(Monitor.TryEnter(syncObject))
				{
					Monitor.Exit(syncObject);
					try
					{
						headerControl.Update(cnn, rawCnn);

						// The focused ID is remembered, with -1 meaning no focused row.
						System.Data.DataRow selectedRow = sessionList.GridView.GetDataRow(sessionList.GridView.FocusedRowHandle);
						decimal selectedId = -1;
						if (selectedRow != null)
						{
							selectedId = (decimal)selectedRow[0];
						}

						System.Collections.ArrayList selectedIdList = new System.Collections.ArrayList();
						int[] selectedRows = sessionList.GridView.GetSelectedRows();
						if (selectedRows != null)
						{
							foreach (int row in selectedRows)
							{
								selectedIdList.Add(sessionList.GridView.GetDataRow(row)[0]);
							}
						}

						// The table is cleared before the query, so it stays empty if the query
						// throws.
						processList.Clear();
						System.Data.IDataReader reader = cnn.Query(rawCnn, ProcessListSql.String(cnn));
						try
						{
							while (reader.Read())
							{
								decimal id = reader.GetDecimal(0);
								string user = reader.GetString(1);
								string host = reader.GetString(2);
								string db = reader.IsDBNull(3) ? null : reader.GetString(3);
								string command = reader.GetString(4);
								decimal time = reader.IsDBNull(5) ? 0 : reader.GetDecimal(5);
								string state = reader.IsDBNull(6) ? null : reader.GetString(6);
								string info = reader.IsDBNull(7) ? null : reader.GetString(7);

								// Killed sessions are always dropped; Sleep sessions are dropped
								// unless the filter shows "All".
								if(command == "Killed")
								{
									continue;
								}

								if (!filterItem.EditValue.Equals(Util.Global.GetString(typeof(SessionControl), "All")))
								{
									if (command == "Sleep")
									{
										continue;
									}
								}

								string dispInfo;
								// Query and state are combined: info "SELECT 1" with state
								// "Sending data" gives "SELECT 1 [Sending data]", state only gives
								// "[Locked]", info only gives the info, and neither gives null.
								if (!String.IsNullOrEmpty(info) && !String.IsNullOrEmpty(state))
								{
									dispInfo = String.Format("{0} [{1}]", info, state);
								}
								else if (!String.IsNullOrEmpty(state))
								{
									dispInfo = String.Format("[{0}]", state);
								}
								else if (!String.IsNullOrEmpty(info))
								{
									dispInfo = info;
								}
								else
								{
									dispInfo = null;
								}

								processList.Rows.Add(new object[] { id, user, host, db, command, time, dispInfo });
							}

							if(selectedIdList.Count > 0 || selectedId >= 0)
							{
								// Every row is selected, then any row whose ID is not in the saved
								// list is unselected; focus moves to the row with the saved
								// focused ID. If no saved ID is found, every row ends up
								// unselected.
								sessionList.GridView.SelectAll();
								selectedRows = sessionList.GridView.GetSelectedRows();
								if(selectedRows != null)
								{
									foreach (int row in selectedRows)
									{
										System.Data.DataRow currRow = sessionList.GridView.GetDataRow(row);
										bool found = false;
										foreach (decimal id in selectedIdList)
										{
											if (id == (decimal)currRow[0])
											{
												found = true;
												// Each match is removed so that a saved ID selects
												// one row only. The break right after means the
												// enumerator is never advanced past the removal.
												selectedIdList.Remove(id);
												break;
											}
										}

										if (!found)
										{
											sessionList.GridView.UnselectRow(row);
										}
										
										if(selectedId == (decimal)currRow[0])
										{
											sessionList.GridView.FocusedRowHandle = row;
										}
									}
								}
							}
						}
						finally
						{
							reader.Dispose();
						}

						// InnoDB status is queried only while its panel is open. Any failure
						// collapses the panel, so later ticks skip the query until the user opens
						// it again.
						if (innoDBSplitter.IsCollapsed == false)
						{
							try
							{
								reader = cnn.Query(rawCnn, InnoDBStatusSql.String(cnn));
								try
								{
									while (reader.Read())
									{
										// The caret position is kept across the text replacement;
										// if several rows come back, the last one is shown.
										int selStart = innoDBtext.SelectionStart;
										innoDBtext.Text = reader.GetString(0);
										innoDBtext.SelectionStart = selStart;
									}
								}
								finally
								{
									reader.Dispose();
								}
							}
							catch
							{
								innoDBSplitter.Collapse();
							}
						}
					}
					catch
					{
						// Any other failure closes the hosting window and rethrows; the finally
						// block still releases the raw connection.
						Parent.Dispose();
						throw;
					}
					finally
					{
						Connection.Release(rawCnn);
					}
				}
				else
				{
					cnn.Release(rawCnn);
				}
			}
			else if(Connection != null)
			{
				// The resolved connection is not MySQL: the user is told and the window closes. A
				// null connection does nothing.
				Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.MySQLTuningConnectionLost,
					Util.Global.ApplicationTitle,
					Util.Global.GetString(typeof(SessionControl),
					"The MySQL tuning toolwindow can not view the selected connection and will close"));
				Parent.Dispose();
			}

		}

		private void connectionItem_EditValueChanged(object sender, System.EventArgs e)
		{
			// Refreshes at once, then restarts the timer so the next tick comes a full interval
			// later.
			updateTimer_Tick(null, null);
			updateTimer.Stop();
			updateTimer.Start();
		}

		#region Implementation of IConnectionEventSink
		/// <summary>
		/// Called when a new connection has been created
		/// </summary>
		/// <param name="sender">normally the connection object.</param>
		/// <param name="e">The event argument, containing the connection</param>
		public void ConnectionCreatedHandler(object sender, Notification.ConnectionEventArgs e)
		{
			// Connections created later are offered only if they are MySQL.
			if(e.Connection is Quest.Toad.MySQL.MySQLConnection)
			{
				connectionEdit.Items.Add(e.Connection);
			}
		}

		/// <summary>
		/// Called when an old connection is changed (edited)
		/// </summary>
		/// <param name="sender">normally the connection object.</param>
		/// <param name="e">The event argument, containing the connection</param>
		public void ConnectionChangedHandler(object sender, Notification.ConnectionEventArgs e)
		{
		}

		/// <summary>
		/// Called when a connection is about to closed
		/// </summary>
		/// <param name="sender">normally the connection object.</param>
		/// <param name="e">The event argument, containing the connection</param>
		public void ConnectionClosingHandler(object sender, Notification.ConnectionClosingEventArgs e)
		{
		}

		/// <summary>
		/// Called when a connection has been closed
		/// </summary>
		/// <param name="sender">normally the connection object.</param>
		/// <param name="e">The event argument, containing the connection</param>
		public void ConnectionClosedHandler(object sender, Notification.ConnectionEventArgs e)
		{
			// A closed connection leaves the combo.
			connectionEdit.Items.Remove(e.Connection);
		}

		/// <summary>
		/// Release locks made on a connection
		/// </summary>
		/// <remarks>
		/// Controls that are executing a query or similar can release the locks on the connection
		/// to avoid having the query interrupted by a commit or rollback command.
		/// </remarks>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void ReleaseConnectionLocksHandler(object sender, Notification.ConnectionEventArgs args)
		{
		}
		#endregion

		private void killItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			int[] selectedRows = sessionList.GridView.GetSelectedRows();
			if (selectedRows != null)
			{
				foreach (int row in selectedRows)
				{
					try
					{
						// Each selected row's ID is sent as a string parameter to KILL; one
						// failure is reported and the loop goes on to the next row.
						Connection.Execute(KillSessionSql.String(Connection), sessionList.GridView.GetDataRow(row)[0].ToString());
					}
					catch (Exception x)
					{
						Notification.NotificationManager.Exception(this, x);
					}

				}
			}

			// A refresh follows so killed sessions drop out of the list.
			updateTimer_Tick(null, null);
		}

		private void filterItem_EditValueChanged(object sender, System.EventArgs e)
		{
			// Refreshes at once so the new filter applies without waiting for the timer.
			updateTimer_Tick(null, null);
		}
	}
}
