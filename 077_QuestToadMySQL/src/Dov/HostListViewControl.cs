/*
 * Shows the rows of a MySQL host list in a grid and writes privilege toggles back to the server.
 * Columns whose caption ends in "_priv" become Y/N check boxes, and the first two columns hold the
 * key values used to find the row. A change to a check box copies the focused row, records it in
 * the FastTable and runs an UPDATE on mysql.host. The doingUpdate flag is shared by the reload,
 * check-box, row-changed and timer handlers, so one handler does not run while another is working.
 * Selected rows are turned into child HostTrl objects for the action system.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.MySQL.Trl;

namespace Quest.Toad.MySQL.Dov
{
	public sealed class HostListViewControl : Quest.Toad.Controls.BaseUserControl, Quest.Toad.ActionManagement.ISimpleExtensible {
		private BaseSqlTrl trl;
		private RepositoryItemCheckEdit enabledEdit;

		internal bool doingUpdate;

		/// <summary>
		/// The child location is the parent location plus the encoded first and second column
		/// values, as in parent + "/" + Encode(row[0]) + "/" + Encode(row[1]). If the parent is not
		/// a HostListTrl, the "as" cast passes null.
		/// </summary>
		private static ITrl CreateChildTrl(ITrl parent, DataRow row) {
			TrlParser parser = new TrlParser(parent.Location);

			return new HostTrl(parser + "/" + TrlParser.Encode(row[0].ToString()) + "/" + TrlParser.Encode(row[1].ToString()), parent as HostListTrl);
		}

		/// <summary>
		/// A reused control keeps the trl it already has; the passed trl is only connected when a
		/// new control is built because the old one is missing or uses another connection.
		/// </summary>
		public static Control CreateControl(BaseSqlTrl trl, Control oldControl) {
			HostListViewControl control = oldControl as HostListViewControl;
			if (control == null || ((BaseTrl)control.trl).Connection != ((BaseTrl)trl).Connection) {
				control = new HostListViewControl(trl);
			}

			return control;
		}

		public HostListViewControl() {
			InitializeComponent();

			//	Set up the grids. 
			enabledEdit = new RepositoryItemCheckEdit();
			// The check editor stores "Y"/"N" rather than booleans and has no grayed state, so
			// each cell is one of these two strings.
			enabledEdit.Caption = "Enabled";
			enabledEdit.AutoHeight = false;
			enabledEdit.ValueChecked = "Y";
			enabledEdit.ValueUnchecked = "N";
			enabledEdit.AllowGrayed = false;
			enabledEdit.CheckedChanged += new EventHandler(enabledEdit_CheckedChanged);

			//	Default to the single selection mode, groups result in multiple row selections, which is not desirable.
			hostGridView.OptionsSelection.MultiSelect = false;
		}

		public HostListViewControl(BaseSqlTrl trl)
			: this() {
			ConnectTrl(trl);
		}

		/// <summary>
		/// DisconnectTrl runs whether or not disposing is true, so the Updated and RowChanged
		/// handlers are removed on every Dispose call.
		/// </summary>
		protected override void Dispose(bool disposing) {
			DisconnectTrl();

			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void ConnectTrl(BaseSqlTrl trl) {
			// Disconnecting first removes the handlers from any previous trl. The data is loaded
			// before Updated is subscribed, so the first load does not depend on an event.
			DisconnectTrl();
			this.trl = trl;

			//	Load information from the data source
			trl_Updated(null, null);

			//	ADO Updates
			trl.Updated += new EventHandler(trl_Updated);

			UpdateGridColumns();

			//	Apply the ActionSet
			new Quest.Toad.ActionManagement.SimpleExtensible(this, trl.Connection);
		}

		private void DisconnectTrl() {
			if (trl != null) {
				//	ADO Updates
				trl.Updated -= new EventHandler(trl_Updated);

				//	Remove any links that may have been added
				DataTable table = hostGridControl.DataSource as DataTable;
				if (table != null) {
					table.RowChanged -= new DataRowChangeEventHandler(HostListView_RowChanged);
				}

				//	ADO manipulation
				hostGridControl.DataSource = null;
				trl = null;
			}
		}

		private void UpdateGridColumns() {
			//	Setup special grid formatting for this grid control
			if (hostGridView.Columns.Count > 1) {
				hostGridView.Columns[0].OptionsColumn.ReadOnly = true;
				hostGridView.Columns[0].ColumnEdit = null;
				hostGridView.Columns[1].OptionsColumn.ReadOnly = true;
				hostGridView.Columns[1].ColumnEdit = null;
			}

			foreach (GridColumn col in hostGridView.Columns) {
				// For example, "Select_priv" becomes "Select" with the check editor. Five
				// characters is the length of "_priv". FieldName is not changed, so the UPDATE
				// still uses the real column name.
				if (col.Caption.ToLower().EndsWith("_priv")) {
					hostGridView.Columns[col.FieldName].OptionsColumn.ReadOnly = false;
					col.Caption = col.Caption.Substring(0, col.Caption.Length - 5);
					col.ColumnEdit = enabledEdit;
				}
			}
		}

		private void UpdateGridRow(DataRow newRow) {
			hostGridControl.Invalidate();
			hostGridView.InvalidateRows();
		}

		private void trl_Updated(object sender, EventArgs e) {
			if (doingUpdate) {
				return;
			}
			doingUpdate = true;
			try {
				// The RowChanged handler is removed from the old table before the data source is
				// replaced, and added to the new one afterwards, so only the bound table reports
				// changes.
				if (timerUpdate.Enabled) {
					timerUpdate.Enabled = false;
				}

				//	Remove any links that may have been added
				DataTable table = hostGridControl.DataSource as DataTable;
				if (table != null) {
					table.RowChanged -= new DataRowChangeEventHandler(HostListView_RowChanged);
				}

				//	ADO manipulation
				hostGridControl.DataSource = table = trl.FastTable.GetDataTable(null);

				if (table != null) {
					table.RowChanged += new DataRowChangeEventHandler(HostListView_RowChanged);
				}

				UpdateGridColumns();
			}
			finally {
				doingUpdate = false;
			}
		}

		/// <summary>
		/// Doubles backslashes and single quotes, so a\b'c becomes a\\b''c.
		/// </summary>
		private static string EscapeLiteral(object value) {
			return Convert.ToString(value).Replace("\\", "\\\\").Replace("'", "''");
		}

		/// <summary>
		/// The early return inside try still runs finally, so doingUpdate is always cleared.
		/// </summary>
		private void enabledEdit_CheckedChanged(object sender, EventArgs e) {
			if (doingUpdate || trl == null) {
				return;
			}
			doingUpdate = true;

			try {
				CheckEdit ce = sender as CheckEdit;
				if (hostGridView.FocusedRowHandle >= 0) {
					DataRow row = hostGridView.GetDataRow(hostGridView.FocusedRowHandle);
					GridColumn column = hostGridView.FocusedColumn;

					object[] orgValues = new object[row.ItemArray.Length];
					row.ItemArray.CopyTo(orgValues, 0);

					// This relies on the grid column index matching the DataRow item index,
					// because orgValues is indexed by position.
					int i = hostGridView.Columns.IndexOf(column);

					if (orgValues[i].ToString() == ce.EditValue.ToString()) {
						return;
					}
					orgValues[i] = ce.EditValue;
					string sql = "update mysql.host set `{0}`='{1}' where host = '{2}' and db = '{3}'";
					sql = string.Format(sql, column.FieldName.Replace("`", "``"), EscapeLiteral(ce.EditValue), EscapeLiteral(orgValues[0]), EscapeLiteral(orgValues[1]));

					// The row is recorded in the FastTable before the statement runs. The key
					// values come from orgValues[0] and orgValues[1], which are unchanged because
					// those columns are read-only.
					trl.FastTable.AddRowAccepted(orgValues);
					trl.Connection.Execute(sql);
				}
			}
			finally {
				doingUpdate = false;
			}
		}

		#region DataTableCallbacks
		/// <summary>
		/// Skipped while doingUpdate is set, so reloads and check-box writes do not trigger an
		/// extra repaint.
		/// </summary>
		private void HostListView_RowChanged(object sender, DataRowChangeEventArgs e) {
			if (doingUpdate) {
				return;
			}

			UpdateGridRow(e.Row);
		}
		#endregion

		private void hostGridControl_Load(object sender, EventArgs e) {
			GridSettings settings = GridSettings.Instance;
			Quest.Toad.Util.GridStyleSchemeManager.ApplyStyle(settings.StyleScheme, hostGridView);
		}

		/// <summary>
		/// Rebinds the grid to the FastTable itself instead of a DataTable copy. No RowChanged
		/// handler is attached here.
		/// </summary>
		private void timerUpdate_Tick(object sender, EventArgs e) {
			if (doingUpdate) {
				return;
			}
			doingUpdate = true;

			try {
				timerUpdate.Enabled = false;
				hostGridControl.DataSource = null;
				hostGridControl.DataSource = trl.FastTable;
				UpdateGridColumns();
			}
			finally {
				doingUpdate = false;
			}
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		private GridControl hostGridControl;
		private GridView hostGridView;
		private System.Windows.Forms.Timer timerUpdate;

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HostListViewControl));
			this.hostGridControl = new DevExpress.XtraGrid.GridControl();
			this.hostGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.timerUpdate = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.hostGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hostGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// hostGridControl
			// 
			this.hostGridControl.AccessibleDescription = resources.GetString("hostGridControl.AccessibleDescription");
			this.hostGridControl.AccessibleName = resources.GetString("hostGridControl.AccessibleName");
			this.hostGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("hostGridControl.Anchor")));
			this.hostGridControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hostGridControl.BackgroundImage")));
			this.hostGridControl.DataMember = resources.GetString("hostGridControl.DataMember");
			this.hostGridControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("hostGridControl.Dock")));
			// 
			// hostGridControl.EmbeddedNavigator
			// 
			this.hostGridControl.EmbeddedNavigator.AccessibleDescription = resources.GetString("hostGridControl.EmbeddedNavigator.AccessibleDescription");
			this.hostGridControl.EmbeddedNavigator.AccessibleName = resources.GetString("hostGridControl.EmbeddedNavigator.AccessibleName");
			this.hostGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("hostGridControl.EmbeddedNavigator.Anchor")));
			this.hostGridControl.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hostGridControl.EmbeddedNavigator.BackgroundImage")));
			this.hostGridControl.EmbeddedNavigator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("hostGridControl.EmbeddedNavigator.Dock")));
			this.hostGridControl.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("hostGridControl.EmbeddedNavigator.Enabled")));
			this.hostGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("hostGridControl.EmbeddedNavigator.ImeMode")));
			this.hostGridControl.EmbeddedNavigator.Name = "";
			this.hostGridControl.EmbeddedNavigator.Text = resources.GetString("hostGridControl.EmbeddedNavigator.Text");
			this.hostGridControl.Enabled = ((bool)(resources.GetObject("hostGridControl.Enabled")));
			this.hostGridControl.Font = ((System.Drawing.Font)(resources.GetObject("hostGridControl.Font")));
			this.helpTopicProvider.SetHelpFile(this.hostGridControl, "");
			this.helpTopicProvider.SetHelpTopic(this.hostGridControl, "");
			this.hostGridControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("hostGridControl.ImeMode")));
			this.hostGridControl.Location = ((System.Drawing.Point)(resources.GetObject("hostGridControl.Location")));
			this.hostGridControl.MainView = this.hostGridView;
			this.hostGridControl.Name = "hostGridControl";
			this.hostGridControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("hostGridControl.RightToLeft")));
			this.hostGridControl.Size = ((System.Drawing.Size)(resources.GetObject("hostGridControl.Size")));
			this.hostGridControl.TabIndex = ((int)(resources.GetObject("hostGridControl.TabIndex")));
			this.hostGridControl.Text = resources.GetString("hostGridControl.Text");
			this.hostGridControl.Visible = ((bool)(resources.GetObject("hostGridControl.Visible")));
			this.hostGridControl.Load += new System.EventHandler(this.hostGridControl_Load);
			// 
			// hostGridView
			// 
			this.hostGridView.ChildGridLevelName = resources.GetString("hostGridView.ChildGridLevelName");
			this.hostGridView.GridControl = this.hostGridControl;
			this.hostGridView.GroupFormat = resources.GetString("hostGridView.GroupFormat");
			this.hostGridView.GroupPanelText = resources.GetString("hostGridView.GroupPanelText");
			this.hostGridView.Name = "hostGridView";
			this.hostGridView.OptionsCustomization.AllowFilter = false;
			this.hostGridView.OptionsCustomization.AllowGroup = false;
			this.hostGridView.OptionsView.ShowDetailButtons = false;
			this.hostGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.hostGridView.OptionsView.ShowGroupPanel = false;
			this.hostGridView.OptionsView.ShowIndicator = false;
			this.hostGridView.PreviewFieldName = resources.GetString("hostGridView.PreviewFieldName");
			this.hostGridView.VertScrollTipFieldName = resources.GetString("hostGridView.VertScrollTipFieldName");
			this.hostGridView.ViewCaption = resources.GetString("hostGridView.ViewCaption");
			// 
			// timerUpdate
			// 
			this.timerUpdate.Interval = 500;
			this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
			// 
			// HostListViewControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.hostGridControl);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "HostListViewControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.hostGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.hostGridView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region ISimpleExtensible Members

		public string InvocationPoint {
			get { return "MYSQL.HOST"; }
		}

		public string ModuleName {
			get { return "DatabaseBrowser"; }
		}

		/// <summary>
		/// Returns 0 when GetSelectedRows gives null.
		/// </summary>
		public int GetSelCount() {
			GridView view = hostGridView;
			int[] rows = view.GetSelectedRows();

			if (rows != null) {
				return rows.Length;
			}
			return 0;
		}

		/// <summary>
		/// Builds one child trl per selected row. An empty array is returned when no selection
		/// array is available.
		/// </summary>
		public Quest.Toad.Trl.ITrl[] GetDataTrls() {
			GridView view = hostGridView;
			int[] rows = view.GetSelectedRows();

			if (rows != null) {
				ITrl[] trls = new ITrl[rows.Length];
				for (int i = 0; i < rows.Length; i++) {
					trls[i] = CreateChildTrl(trl, view.GetDataRow(rows[i]));
				}
				return trls;
			}
			return new ITrl[0];
		}

		public System.Windows.Forms.Control MainControl {
			get { return hostGridControl; }
		}
		#endregion
	}
}
