/*
 * A WinForms control shows the sessions of a SessionListTrl in a multi-select grid. Assigning Trl
 * subscribes to the list's Updated event, and each update rebinds the grid and reapplies the
 * active-session filter. That filter follows the ActionBarSession toggle: when it is on, rows
 * whose Command is Sleep or Killed are hidden. CreateControl reuses an existing control on the
 * same connection. The ISimpleExtensible members turn the selected grid rows into child trls for
 * other modules.
 */
using System;
using System.Windows.Forms;
using Quest.Toad;
using Quest.Toad.Trl;
using Quest.Toad.ActionManagement;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Grid;
using Quest.Toad.Notification;

namespace Quest.Toad.MySQL.Dov
{
	public sealed class SessionViewControl : BaseUserControl, ISimpleExtensible
	{
		private System.ComponentModel.Container components;
		private SessionListTrl trl;
		private ToadGridControl grid;

		/// <summary>
		/// Rebinding replaces the grid's data, so the filter is reapplied against the new table's
		/// columns.
		/// </summary>
		private void trl_Updated(object sender, EventArgs e)
		{
			grid.DataSource = trl.FastTable;
			ActionBarSession_ValueChanged(null, null);
		}

		private MySQL.Trl.SessionListTrl Trl
		{
			// The handler is detached from the old list before replacing it, so a replaced list no
			// longer rebinds this grid. If the new list has already finished processing, no
			// Updated event will arrive, so the grid is bound right away. Assigning null only
			// detaches.
			set
			{
				if (trl != null)
					trl.Updated -= trl_Updated;
				trl = value;
				if (trl != null)
				{
					trl.Updated += trl_Updated;
					if (!trl.Processing)
						trl_Updated(null, null);
				}
			}
		}

		/// <summary>
		/// Nothing is done while no data is bound. The filter is applied only when the toggle is on
		/// and the table has a Command column; in every other case all column filters are cleared.
		/// </summary>
		private void ActionBarSession_ValueChanged(object sender, EventArgs e)
		{
			if (grid.DataSource != null)
			{
				if (ActionBarSession.Active == true && ((FastTable)grid.DataSource).Columns.Contains("Command"))
				{
					((DevExpress.XtraGrid.Views.Grid.GridView)grid.GridView).Columns["Command"].FilterInfo =
						new DevExpress.XtraGrid.Columns.ColumnFilterInfo(
							"[Command] <> 'Sleep' and [Command] <> 'Killed'", "Active Sessions");

				}
				else
				{
					((DevExpress.XtraGrid.Views.Grid.GridView)grid.GridView).ClearColumnsFilter();
				}
			}
		}
		/// <summary>
		/// The child's location is the parent's location with its Schema set to the row's first
		/// column. The parent list is passed along as the child's parent.
		/// </summary>
		private static ITrl CreateChildTrl(ITrl parent, FastRow row)
		{
			return new SessionListTrl(new TrlParser(parent.Location) { Schema = row[0].ToString() }.ToString(), null, parent.Connection, false, (SessionListTrl)parent);
		}

		/// <summary>
		/// A reused control keeps its existing list object, and only the filter is reapplied. A new
		/// control is built when oldControl is not a SessionViewControl or is bound to another
		/// connection. The SimpleExtensible created for it is not kept here.
		/// </summary>
		public static Control CreateControl(SessionListTrl trl, Control oldControl)
		{
			SessionViewControl svc = oldControl as SessionViewControl;
			if (svc == null || svc.trl.Connection != trl.Connection)
			{
				svc = new SessionViewControl();
				svc.Trl = trl;
				new SimpleExtensible(svc, trl.Connection);
			}
			svc.ActionBarSession_ValueChanged(null, null);
			return svc;
		}

		/// <summary>
		/// Multi-select lets GetDataTrls return several rows. The ValueChanged subscription made
		/// here is removed in Dispose.
		/// </summary>
		public SessionViewControl()
		{
			InitializeComponent();

			if (grid.GridView is DevExpress.XtraGrid.Views.Grid.GridView)
			{
				((DevExpress.XtraGrid.Views.Grid.GridView)(grid.GridView)).OptionsSelection.MultiSelect = true;
			}
			ActionBarSession.ValueChanged += ActionBarSession_ValueChanged;
			base.helpTopicProvider.SetHelpFile(this, "TS10.chm");
			base.helpTopicProvider.SetHelpTopic(this, @"Sessions\Sessions.htm");
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The event is unhooked and the list detached whether or not disposing is true.
			ActionBarSession.ValueChanged -= ActionBarSession_ValueChanged;
			Trl = null;
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SessionViewControl));
			this.grid = new ToadGridControl();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowCardView = true;
			this.grid.AllowFilter = Quest.Toad.Grid.SettingOverride.Yes;
			this.grid.AllowFooter = Quest.Toad.Grid.SettingOverride.Yes;
			this.grid.AllowGridView = true;
			this.grid.AllowGroup = Quest.Toad.Grid.SettingOverride.Yes;
			this.grid.AllowOpenInReportDesigner = true;
			this.grid.AllowOpenInTableBrowser = true;
			this.grid.AllowSaveToXSD = true;
			this.grid.AllowSort = Quest.Toad.Grid.SettingOverride.Yes;
			this.grid.AutoBestFit = Quest.Toad.Grid.SettingOverride.Yes;
			this.grid.AutoPopulateColumns = true;
			this.grid.ColumnAutoWidth = false;
			this.grid.Connection = null;
			this.grid.DataSource = null;
			resources.ApplyResources(this.grid, "grid");
			this.grid.Editable = false;
			this.grid.ForceReadAll = false;
			this.helpTopicProvider.SetHelpFile(this.grid, "");
			this.helpTopicProvider.SetHelpTopic(this.grid, "");
			this.grid.Name = "grid";
			this.grid.ShowContextMenu = false;
			this.grid.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.No;
			this.grid.ShowNavigatorPanelEditButtons = true;
			this.grid.UseEmbeddedNavigator = false;
			this.Controls.Add(this.grid);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "SessionViewControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion

		#region ISimpleExtensible Members

		public string InvocationPoint
		{
			get { return "MYSQL.SESSION"; }
		}

		public string ModuleName
		{
			get { return "DatabaseBrowser"; }
		}

		/// <summary>
		/// Returns 0 when the current view is not a GridView, for example the card view, or when no
		/// selection array is returned.
		/// </summary>
		public int GetSelCount()
		{
			if (grid.GridView is DevExpress.XtraGrid.Views.Grid.GridView)
			{
				DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)grid.GridView;

				int[] selRows = gridView.GetSelectedRows();
				if (selRows != null)
				{
					return selRows.Length;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns one child trl per selected row, in the order GetSelectedRows gives them. Returns
		/// null when the view is not a GridView.
		/// </summary>
		public Quest.Toad.Trl.ITrl[] GetDataTrls()
		{
			if (grid.GridView is DevExpress.XtraGrid.Views.Grid.GridView)
			{
				DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)grid.GridView;

				int[] selRows = gridView.GetSelectedRows();
				if (selRows != null)
				{
					ITrl[] result = new ITrl[selRows.Length];
					for (int i = 0; i < selRows.Length; i++)
					{
						result[i] = CreateChildTrl(this.trl, ToadGridControl.GetFastRow(gridView, selRows[i]));
					}
					return result;
				}
			}

			return null;
		}
		/// <summary>
		/// Exposes the inner grid control rather than the ToadGridControl wrapper.
		/// </summary>
		public Control MainControl
		{
			get { return this.grid.GridControl; }
		}
		#endregion
	}
}
