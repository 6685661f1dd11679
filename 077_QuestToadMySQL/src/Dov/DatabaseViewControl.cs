/*
 * Shows a database TRL's rows in a read-only grid and keeps that grid bound to the TRL's data and
 * connection. The constructor reads the schema name from the TRL, subscribes to its Updated event
 * and applies it once at the start. Dispose removes that subscription. Through the extensibility
 * members it reports how many rows are selected and builds a table TRL for each selected row from
 * that row's first column, so outside actions can work on the selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Grid;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.ActionManagement;
using Quest.Toad.MySQL.Trl;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace Quest.Toad.MySQL.Dov
{
	public sealed class DatabaseViewControl : BaseUserControl, IExtendedSimpleExtensible
	{
		private System.ComponentModel.Container components = null;
		private ToadGridControl grid;
		private string database;
		private DatabaseTrl trl;

		public DatabaseViewControl(IConnection conn, DatabaseTrl trl)
		{
			this.InitializeComponent();

			((GridView)grid.GridView).OptionsSelection.MultiSelect = true;

			TrlParser p = new TrlParser(trl);
			this.database = p.Schema;
			
			this.trl = trl;
			this.trl.Updated += new EventHandler(trl_Updated);
			// Calling the handler directly binds the grid now instead of waiting for the first
			// Updated event.
			this.trl_Updated(null, null);

			helpTopicProvider.SetHelpFile(this, "TS10.chm");
			helpTopicProvider.SetHelpTopic(this, @"Databases\Databases.htm");

			new SimpleExtensible(this, conn);
		}

		private void trl_Updated(object sender, EventArgs e)
		{
			// When the TRL has been disposed, the grid keeps whatever binding it already had.
			if (!trl.Disposed)
			{
				grid.DataSource = trl.Data;
				grid.Connection = trl.Connection;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			// Unsubscribing stops the TRL from holding a reference to this control and calling
			// into it after disposal.
			this.trl.Updated -= new EventHandler(trl_Updated);

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseViewControl));
			this.grid = new Quest.Toad.Grid.ToadGridControl();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowCardView = true;
			this.grid.AllowFilter = Quest.Toad.Grid.SettingOverride.OFF;
			this.grid.AllowFooter = Quest.Toad.Grid.SettingOverride.OFF;
			this.grid.AllowGridView = true;
			this.grid.AllowGroup = Quest.Toad.Grid.SettingOverride.OFF;
			this.grid.AllowOpenInReportDesigner = true;
			this.grid.AllowOpenInTableBrowser = true;
			this.grid.AllowSaveToXSD = true;
			this.grid.AllowSort = Quest.Toad.Grid.SettingOverride.OFF;
			this.grid.AutoBestFit = Quest.Toad.Grid.SettingOverride.OFF;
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
			this.grid.ShowContextMenu = true;
			this.grid.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.ON;
			this.grid.ShowNavigatorPanelEditButtons = true;
			this.grid.UseEmbeddedNavigator = false;
			this.Controls.Add(this.grid);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "DatabaseViewControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

		#region IExtendedSimpleExtensible Members

		public string InvocationPoint
		{
			get { return "MYSQL.DATABASE"; }
		}

		public string ModuleName
		{
			get { return "DatabaseBrowser"; }
		}

		public int GetSelCount()
		{
			// Any view that is not a GridView counts as having no selected rows.
			if (grid.GridView is GridView)
			{
				GridView view = (GridView)grid.GridView;
				int[] rows = view.GetSelectedRows();
				if (rows != null)
					return rows.Length;
				return 0;
			}
			else
				return 0;
		}

		public ITrl[] GetDataTrls()
		{
			if (grid.GridView is GridView)
			{
				GridView view = (GridView)grid.GridView;
				int[] rows = view.GetSelectedRows();
				if (rows != null)
				{
					ITrl[] res = new ITrl[rows.Length];
					for (int i = 0; i < rows.Length; i++)
						res[i] = new TableTrl(-1, grid.Connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database) + "/" + TrlParser.Encode(ToadGridControl.GetFastRow(view, rows[i])[0]), null, grid.Connection);
					return res;
				}
			}
			// Null is returned both for a view that is not a GridView and when no row array is
			// returned.
			return null;
		}

		public System.Windows.Forms.Control MainControl
		{
			get { return grid.GridControl; }
		}

		public BarManager BarManager
		{
			get { return grid.BarManager; }
		}

		public Bar Toolbar
		{
			get { return null; }
		}

		public PopupMenu PopupMenu
		{
			get { return grid.PopupMenu; }
		}

		#endregion
	}
}
