/*
 * A grid view control shows the data its Trl yields, keeps a saved grid layout for each kind of
 * data, and turns rows into follow-up Trls through a callback. TrlUpdated fetches data with
 * GetDataObject and passes it to SetDataSource. SetDataSource first saves the outgoing layout
 * under the old typeTrl/typeContext key, then works out a new key. grid_ColumnsPopulated later
 * reads a saved layout back under that key. The CreateTrlCallback drives the hand cursor,
 * double-click link following, the selection count and the Trls returned for selected rows.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Grid;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.ObjectDetails;
using Quest.Toad.DatabaseBrowser;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList;
using DevExpress.XtraPrinting;
using DevExpress.XtraBars;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quest.FastData;
using Quest.Toad.Dov;

namespace Quest.Toad.Dov
{
    public class BaseGridViewControl : DovUserControl
    {
        protected ToadGridControl grid;
        private System.ComponentModel.IContainer components;

        public BaseGridViewControl()
        {
			this.InitializeComponent();
			if (!Global.InDesignMode)
			{
				// Row-deletion confirmation and read-only grid are only applied at run time, not
				// in the designer.
				grid.ConfirmationRowDeletion = true;
				grid.Editable = false;
			}
			
			// Adds a Default Layout item to the grid's popup menu, in its own group; clicking it
			// runs item_ItemClick.
			BarButtonItem button = new BarButtonItem(grid.BarManager, Global.GetString(typeof(BaseGridViewControl), "&Default Layout..."));
            button.ItemClick += new ItemClickEventHandler(this.item_ItemClick);
            button.MergeOrder = 10000;
            button.Tag = 10;

			grid.BarManager.ForceLinkCreate();
			grid.PopupMenu.ItemLinks.Add(button).BeginGroup = true;

			this.grid.GridView.OptionsBehavior.Editable = false;
		}

		public BaseGridViewControl(CreateTrlCallback createTrl)
			: this()
		{
			this.createTrlCallback = createTrl;
		}

		private ITrl typeTrl;
		private string typeContext;
		private CreateTrlCallback createTrlCallback;

		/// <summary>
		/// The getter prefers the callback given to the constructor, then the one on a ShowListTrl,
		/// else null. The setter throws once the field holds a non-null value.
		/// </summary>
		protected CreateTrlCallback CreateTrlCallback
		{
			get
			{
				if (this.createTrlCallback != null)
					return this.createTrlCallback;
				ShowListTrl trl = this.Trl as ShowListTrl;
				if (trl != null)
					return trl.CreateTrlCallback;
				return null;
			}
			set
			{
				if (this.createTrlCallback != null)
					throw new BaseException("Can only set the CreateTrlCallback property once and only in constructor.");
				this.createTrlCallback = value;
			}
		}

		protected override void TrlUpdated(object sender, EventArgs eventArgs)
		{
			object data = null;
			try
			{
				data = this.GetDataObject(this.Trl);
			}
			catch (DatabaseException)
			{
				// Make sure we don't generate this exception the next time around...
				this.Trl = null;
				// and rethrow!
				throw;
			}
			// A FastTable with no columns is not bound, so the grid keeps its previous data. Any
			// other value, null included, is bound as is.
			FastTable table = data as FastTable;
			if (table != null)
			{
				if (table.Columns.Count > 0)
					this.SetDataSource(table);
			}
			else
				this.SetDataSource(data);
		}

		protected void SetDataSource(object data)
		{
			// The outgoing layout is saved before the key is replaced. It is saved only when the
			// grid already has data, so the first bind saves nothing.
			if (this.typeContext != null && this.typeTrl != null && this.Grid.DataSource != null)
			{
				UserDovCustomization cust = CreateUserDovObject();
				SaveUserDovCustomization(cust);
				Global.Settings.TypeContext[this.typeTrl, this.typeContext] = cust;
			}
			if (this.InvocationPoint != null)
			{
				typeTrl = new BaseTrl(Trl.Location, Trl.Connection);
				// The key depends on both the invocation point and the columns of the data, as
				// hashed by Global.ColumnHash. Without an invocation point no layout is stored or
				// read.
				typeContext = "Layout." + Global.EncodedHash(this.InvocationPoint) + "." + Global.ColumnHash(data as FastTable);
			}
			else
			{
				this.typeTrl = null;
				this.typeContext = null;
			}
			// The grid's connection is set before the data so it is in place when the grid binds.
			if (this.Trl != null)
				this.Grid.Connection = (Connection)Trl.Connection;
			this.Grid.DataSource = data;
		}

		private void grid_ColumnsPopulated(object sender, EventArgs e)
		{
			// The stored layout is applied only while the key's Trl is still live.
			if (this.typeTrl != null && !this.typeTrl.Disposed)
			{
				UserDovCustomization cust = Global.Settings.TypeContext[this.typeTrl, this.typeContext] as UserDovCustomization;
				if (cust != null)
					this.ReadUserDovCustomization(cust);
			}
		}

		private void Grid_MouseMove(object sender, MouseEventArgs e)
		{
			// Hit-testing uses the current screen cursor position converted to grid coordinates.
			GridHitInfo info = (GridHitInfo)this.grid.GridView.CalcHitInfo(this.grid.GridControl.PointToClient(Control.MousePosition));
			if (info != null)
			{
				if (info.InRow)
				{
					if (this.CreateTrlCallback != null)
					{
						GridView view = (GridView)this.grid.GridView;
						// A Trl is built for the hovered row on each move. The hand cursor shows
						// when it is an ObjectTrl or links to one. When there is no callback, the
						// cursor is left as it was.
						ITrl trl = this.CreateTrlCallback(this.Trl, ToadGridControl.GetFastRow(view, info.RowHandle));
						ITrl objectTrl = trl as ObjectTrl;
						ITrlObjectLink link = trl as ITrlObjectLink;
						if (link != null)
							objectTrl = link.GetLinkObjectTrl();
						if (objectTrl != null)
							this.grid.GridControl.Cursor = Cursors.Hand;
						else
							this.grid.GridControl.Cursor = Cursors.Default;
					}
				}
				else
					this.grid.GridControl.Cursor = Cursors.Default;
			}
			else
				this.grid.GridControl.Cursor = Cursors.Default;
		}

		public ToadGridControl Grid
		{
			get
			{
				return this.grid;
			}
		}

		protected virtual object GetDataObject(ITrl trl)
		{
			// The default result is the Data of the current Trl when it implements ITrlData, else
			// null.
			ITrlData data = this.Trl as ITrlData;
			if (data != null)
				return data.Data;
			return null;
		}

		#region User Dov Specific Stuff
		public virtual UserDovCustomization CreateUserDovObject()
		{
			return new UserDovCustomization();
		}

		public virtual void SaveUserDovCustomization(UserDovCustomization customization)
		{
		
			ToadGridCustomization.SaveCustomization(Grid, customization.MainGridCustomization);
			
		}

		public virtual void ReadUserDovCustomization(UserDovCustomization customization)
		{

			ToadGridCustomization.ReadCustomization(Grid, customization.MainGridCustomization);

		}
		#endregion

		#region Default layout and associated stuff
		private void item_ItemClick(object sender, ItemClickEventArgs e)
		{
			ITrlCache cache = this.Trl as ITrlCache;
			// Resetting needs a caching Trl, an existing layout key and the user's OK.
			if (cache != null && this.typeTrl != null && this.typeContext != null
				&& ConfirmationForm.Show(Confirmations.DefaultLayout, ConfirmationButtons.OkCancel, Global.ApplicationTitle, Global.GetString(typeof(BaseGridViewControl), "Are you sure you want to reset this layout?")) == DialogResult.OK)
			{
				// The stored layout is cleared. Nulling typeTrl stops SetDataSource from saving
				// the current layout back under the old key. Nulling DataSource makes the reload a
				// fresh bind.
				Global.Settings.TypeContext[this.typeTrl, this.typeContext] = null;
				this.typeTrl = null;
				this.grid.DataSource = null;
				this.TrlUpdated(this.Trl, null);
			}
		}
		#endregion

		private void GridView_Click(object sender, ToadGridControl.GridDoubleClickArgs e)
		{
			// Invalid row handles and rows with no FastRow are ignored.
			if (this.CreateTrlCallback != null && e.View.IsValidRowHandle(e.RowHandle))
			{
				FastRow row = ToadGridControl.GetFastRow(e.View, e.RowHandle);
				if(row != null)
					FollowLink(this.CreateTrlCallback(this.Trl, row));
			}
		}

		#region Disposable Pattern
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
					this.components.Dispose();
				// Unbinding here goes through SetDataSource, so the layout in use is saved before
				// the control goes away.
				this.SetDataSource(null);
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseGridViewControl));
			this.grid = new Quest.Toad.Grid.ToadGridControl();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.grid.ColumnAutoWidth = false;
			resources.ApplyResources(this.grid, "grid");
			this.helpTopicProvider.SetHelpFile(this.grid, "");
			this.helpTopicProvider.SetHelpTopic(this.grid, "");
			this.grid.MinimumSize = new System.Drawing.Size(400, 100);
			this.grid.Name = "grid";
			this.grid.ShowNavigatorPanelEditButtons = true;
			this.grid.GridDoubleClick += new ToadGridControl.GridDoubleClickHandler(this.GridView_Click);
			this.grid.UseEmbeddedNavigator = false;
			grid.ColumnsPopulated += new EventHandler(grid_ColumnsPopulated);
			this.Controls.Add(this.grid);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "BaseGridViewControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

		public override int GetSelCount()
		{
			// Selections count only when a callback exists and the plain grid view is the current
			// view; otherwise the result is 0.
			if (this.CreateTrlCallback != null && this.grid.CurrentView == this.grid.GridView)
			{
				int[] selectedRows = this.grid.GridView.GetSelectedRows();
				if (selectedRows != null)
					return selectedRows.Length;
			}
			return 0;
		}

		public override ITrl[] GetDataTrls()
		{
			TrlCollection ret = new TrlCollection();
			if (this.CreateTrlCallback != null && this.grid.CurrentView == this.grid.GridView)
			{
				GridView view = (GridView)this.grid.GridView;
				int[] selectedRows = view.GetSelectedRows();
				if (selectedRows != null)
				{
					ITrl trl;

					foreach (int rowHandle in selectedRows)
					{
						// Rows for which the callback gives null are dropped, so the array can be
						// shorter than GetSelCount.
						trl = this.CreateTrlCallback(this.Trl, ToadGridControl.GetFastRow(view, rowHandle));
						if (trl != null)
							ret.Add(trl);
					}
				}
			}
			return ret.ToArray();
		}
		public override Control MainControl
		{
			get
			{
				return this.grid;
			}
		}

		public override PopupMenu PopupMenu
		{
			get
			{
				return this.grid.PopupMenu;
			}
		}

		public override BarManager BarManager
		{
			get
			{
				return this.grid.BarManager;
			}
		}

		public static BaseGridViewControl CheckControl(ITrl trl, Control oldControl, CreateTrlCallback createTrlCallback)
		{
			// The old control is reused when both Trls are non-SQL of the same type, or both are
			// SQL Trls of the same type with the same Statement. In either case the callbacks must
			// also match. For example, two SQL Trls with different statements get a new control. A
			// mix of SQL and non-SQL also gets a new control.
			BaseGridViewControl ret = oldControl as BaseGridViewControl;
			if (ret != null)
			{
				BaseSqlTrl sqlTrl = ret.Trl as BaseSqlTrl;
				BaseSqlTrl sql = trl as BaseSqlTrl;
				if (sqlTrl == null && sql == null)
				{
					if (ret.Trl != null && trl.GetType() == ret.Trl.GetType() && ret.CreateTrlCallback == createTrlCallback)
						return ret;
				}
				else
					if (sqlTrl != null && sql != null && sqlTrl.GetType() == sql.GetType() && sqlTrl.Statement == sql.Statement && ret.CreateTrlCallback == createTrlCallback)
						return ret;
			}
			return new BaseGridViewControl(createTrlCallback);
		}

		public static void FollowLink(ITrl trl)
		{
			// A link Trl is resolved to its target object Trl. Anything else is ignored.
			ITrl objectTrl = trl as ObjectTrl;
			ITrlObjectLink link = trl as ITrlObjectLink;
			if (link != null)
				objectTrl = link.GetLinkObjectTrl();
			if (objectTrl != null)
			{
				// The target opens in the active object palette, unless there is none or the
				// settings send links into Object Details.
				if (ObjectPaletteControl.ActivePalette != null && !BrowserSettings.Instance.FollowLinkIntoObjectDetails)
					ObjectPaletteControl.ActivePalette.SetActiveTrl(objectTrl);
				else
					ObjectDetailsControl.ShowTrl(objectTrl);
			}
		}
	}
}
