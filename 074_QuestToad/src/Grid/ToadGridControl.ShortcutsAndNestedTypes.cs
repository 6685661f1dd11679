/*
 * Declares the grid control's keyboard shortcuts, event key objects and the nested types that the
 * rest of the control builds on: DevExpress card and grid views, their data controllers, context
 * and footer menu items, event argument classes and small data holders. Each view creates its own
 * data controller, whose refresh uses a stored rows-keeper flag instead of the argument it is
 * given. Both controllers create the same visible-index collection type. Each view reapplies
 * numeric column alignment whenever it populates columns or its ReverseNumericAlignment flag
 * changes. The footer summary items all send their clicks to the outer GridGroupSummaryItemClick,
 * each with its own tag and display format.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

using Quest.Toad.Db;
using Quest.Toad.Controls;
using Quest.Toad.Shortcuts;
using Quest.Toad.Notification;
using Quest.Toad.Util;

using Quest.FastData;

using Shortcut = Quest.Toad.Shortcuts.Shortcut;
using Quest.Toad.Gui;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// The base grid control for showing query results.
	/// </summary>
	public partial class ToadGridControl : BaseUserImageListControl, ISettingsEventSink, IConnectionEventSink, IDataSourceControl, IRepositoryHolder, IEditable
	{
		/// <summary>
		/// A unique object instance, distinct by reference from every other key object declared in
		/// this class.
		/// </summary>
		private static object CustomPostChangesEvent = new object();

		/// <summary>
		/// Each shortcut pairs an identifier, a localized description and a default key binding.
		/// Space (0x20) OR MButton (0x04) gives 0x24, the Keys.Home value, so this binding is
		/// Control+Home.
		/// </summary>
		internal static Shortcut firstShortcut = new Shortcut(
			"Grid.FirstRow",
			Global.GetString(typeof(ToadGridControl), "Move focus to first row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Control | Keys.Space | Keys.MButton));
		/// <summary>
		/// Space (0x20) OR LButton (0x01) OR RButton (0x02) gives 0x23, the Keys.End value, so this
		/// binding is Control+End.
		/// </summary>
		internal static Shortcut lastShortcut = new Shortcut(
			"Grid.LastRow",
			Global.GetString(typeof(ToadGridControl), "Move focus to last row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Control | Keys.Space | Keys.LButton | Keys.RButton));
		internal static Shortcut prevShortcut = new Shortcut(
			"Grid.PrevRow",
			Global.GetString(typeof(ToadGridControl), "Move focus to previous row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Up));
		internal static Shortcut nextShortcut = new Shortcut(
			"Grid.NextRow",
			Global.GetString(typeof(ToadGridControl), "Move focus to next row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Down));
		/// <summary>
		/// Keys.Prior is the same enum value as Keys.PageUp, and Keys.Next below is the same as
		/// Keys.PageDown.
		/// </summary>
		internal static Shortcut prevPageShortcut = new Shortcut(
			"Grid.PrevPage",
			Global.GetString(typeof(ToadGridControl), "Move focus to previous page of rows"),
			new DevExpress.XtraBars.BarShortcut(Keys.Prior));
		internal static Shortcut nextPageShortcut = new Shortcut(
			"Grid.NextPage",
			Global.GetString(typeof(ToadGridControl), "Move focus to next page of rows"),
			new DevExpress.XtraBars.BarShortcut(Keys.Next));
		internal static Shortcut appendShortcut = new Shortcut(
			"Grid.InsertRow",
			Global.GetString(typeof(ToadGridControl), "Insert a new row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Insert));
		/// <summary>
		/// Back (0x08) OR MButton (0x04) OR LButton (0x01) gives 0x0D, the Keys.Enter value, so
		/// this binding is Control+Enter.
		/// </summary>
		internal static Shortcut endEditShortcut = new Shortcut(
			"Grid.SaveChanges",
			Global.GetString(typeof(ToadGridControl), "Save changes to current row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Control | Keys.Back | Keys.MButton | Keys.LButton));
		internal static Shortcut cancelEditShortcut = new Shortcut(
			"Grid.CancelChanges",
			Global.GetString(typeof(ToadGridControl), "Cancel changes to current row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Escape));
		internal static Shortcut removeShortcut = new Shortcut(
			"Grid.DeleteRow",
			Global.GetString(typeof(ToadGridControl), "Delete current row"),
			new DevExpress.XtraBars.BarShortcut(Keys.Delete));

		/// <summary>
		/// The args sent in the <see cref="event CustomPostChangesHandler"/>
		/// event.
		/// </summary>
		public sealed class CustomPostChangesEventArgs : EventArgs
		{
			/// <summary>
			/// The object being edited
			/// </summary>
			public readonly object DataSource;
			/// <summary>
			/// Set to true to indicate the action was handled and
			/// the grid should not continue
			/// </summary>
			public bool Handled;
			/// <summary>
			/// Construct a <see cref="CustomPostChangesEventArgs"/> object.
			/// </summary>
			public CustomPostChangesEventArgs(Object dataSource)
			{
				// Only the data source is set here; Handled keeps its default of false until a
				// handler sets it.
				DataSource = dataSource;
			}
		}

		// A card view which does a bit more work
		// These needed a bit of functionality to retain compatibility with grid view
		// and to make navigation work correctly
		internal sealed class ToadCardView : CardView
		{
			/// <summary>
			/// Starts as true, unlike the grid view's flag, so numeric card fields are near-aligned
			/// from the first PopulateColumns call.
			/// </summary>
			private bool reverseNumericAlignment = true;

			/// <summary>
			/// DevExpress calls this factory to build the view's controller, so every card view
			/// gets the refresh behaviour below.
			/// </summary>
			protected override DevExpress.Data.BaseGridController CreateDataController()
			{
				return new ToadDataController();
			}

			internal sealed class ToadDataController : DevExpress.Data.CardViewDataController
			{
				/// <summary>
				/// Defaults to false, so refreshes skip the rows keeper until a caller sets
				/// UseRowsKeeperOnRefresh.
				/// </summary>
				private bool useRowsKeeperOnRefresh;

				/// <summary>
				/// Uses the same collection type as the grid view's controller, so both views size
				/// their visible indexes the same way.
				/// </summary>
				protected override DevExpress.Data.VisibleIndexCollection CreateVisibleIndexCollection()
				{
					return new ToadDataControllerVisibleIndexCollection(this);
				}

				protected override void DoRefresh(bool useRowsKeeper)
				{
					// The argument passed in is ignored; only the stored flag decides whether
					// focused and selected rows are kept across the refresh.
					base.DoRefresh(useRowsKeeperOnRefresh);
				}

				/// <summary>
				/// Setting this does not trigger a refresh; it only changes how the next DoRefresh
				/// call behaves.
				/// </summary>
				internal bool UseRowsKeeperOnRefresh
				{
					get
					{
						return useRowsKeeperOnRefresh;
					}
					set
					{
						useRowsKeeperOnRefresh = value;
					}
				}
			}

			public override void PopulateColumns()
			{
				// The update batch covers both column creation and alignment, so the newly
				// populated columns get their alignment before the view redraws.
				BeginUpdate();
				base.PopulateColumns();
				UpdateReverseNumericAlignment();
				EndUpdate();
			}

			/// <summary>
			/// The number of rows visible on a page of observable data
			/// </summary>
			public int ObserableRows
			{
				get
				{
					// When no cards are laid out yet (for example before the first layout pass), a
					// page size of 100 is used so paging still moves a reasonable distance.
					if (ViewInfo.Cards.Count == 0)
					{
						return 100;
					}
					return ViewInfo.Cards.Count;
				}
			}

			/// <summary>
			/// True to reverse the alignment of numeric data in
			/// cells - e.g. align left rather than right
			/// </summary>
			public bool ReverseNumericAlignment
			{
				get
				{
					return reverseNumericAlignment;
				}
				set
				{
					// Returning early when the value is unchanged avoids walking every column
					// again.
					if (reverseNumericAlignment == value)
					{
						return;
					}
					reverseNumericAlignment = value;
					UpdateReverseNumericAlignment();
				}
			}

			private void UpdateReverseNumericAlignment()
			{
				// When the control is not hosted directly in a ToadGridControl, conn stays null
				// and IsNumericType is called without a connection.
				var grid = GridControl.Parent as ToadGridControl;
				var conn = (grid != null) ? grid.Connection : null;
				foreach (GridColumn column in Columns)
				{
					// Only numeric columns are touched; the alignment of other columns is left as
					// it is.
					if (Quest.Toad.Db.Connection.IsNumericType(column.ColumnType, conn))
					{
						if (reverseNumericAlignment)
						{
							column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
						}
						else
						{
							// When the flag is off, a card view restores the default alignment,
							// while the grid view below sets Far explicitly.
							column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Default;
						}
					}
				}
			}
		}

		internal sealed class ToadDataControllerVisibleIndexCollection : DevExpress.Data.DataControllerVisibleIndexCollection
		{
			public ToadDataControllerVisibleIndexCollection(DevExpress.Data.DataController controller) : base(controller) {}

			protected override int GetMaxCount()
			{
				// Sizes the visible index collection to the rows the data source holds; both the
				// card and grid data controllers build this collection, so this applies to both
				// views.
				return base.GetMaxCount();
			}
		}

		/// <summary>
		/// Wrapper for <see cref="GridView"/>
		/// </summary>
		internal sealed class ToadGridView : GridView
		{
			private bool reverseNumericAlignment;

			/// <summary>
			/// Puts the custom ToadFindControl in the view's find panel in place of the stock one.
			/// </summary>
			protected override DevExpress.XtraGrid.Controls.FindControl CreateFindPanel(object findPanelProperties)
			{
				return new ToadFindControl(this, findPanelProperties);
			}

			protected override DevExpress.Data.BaseGridController CreateDataController()
			{
				return new ToadDataController();
			}

			internal sealed class ToadDataController : DevExpress.Data.CurrencyDataController
			{
				/// <summary>
				/// Defaults to false, so a refresh skips the rows keeper until it is enabled.
				/// </summary>
				private bool useRowKeeperOnRefresh;

				protected override void DoRefresh(bool useRowsKeeper)
				{
					// As in the card controller, the caller's useRowsKeeper argument is replaced
					// by the stored flag.
					base.DoRefresh(useRowKeeperOnRefresh);
				}

				protected override DevExpress.Data.VisibleIndexCollection CreateVisibleIndexCollection()
				{
					return new ToadDataControllerVisibleIndexCollection(this);
				}

				internal bool UseRowsKeeperOnRefresh
				{
					get
					{
						return useRowKeeperOnRefresh;
					}
					set
					{
						useRowKeeperOnRefresh = value;
					}
				}
			}

			public ToadGridView()
			{
				// Editor buttons such as dropdown arrows appear only in the cell being edited, not
				// in every cell.
				this.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
			}

			public override void PopulateColumns()
			{
				// Reapplies numeric alignment inside one update batch, because PopulateColumns
				// replaces the columns the alignment was set on.
				BeginUpdate();
				base.PopulateColumns();
				UpdateReverseNumericAlignment();
				EndUpdate();
			}

			/// <summary>
			/// The number of rows visible on the single screen
			/// </summary>
			public int ObservableRows
			{
				get
				{
					int rows;
					Rectangle rect = ViewInfo.ViewRects.Rows;
					// Integer division gives the number of whole minimum-height rows that fit,
					// e.g. a 410-pixel row area with 20-pixel rows gives 20.
					rows = rect.Height / ViewInfo.MinRowHeight;
					// An area shorter than one row, or not laid out yet, gives 0; a fixed 100 is
					// then used as the page size.
					if (rows == 0)
					{
						return 100;
					}
					return rows;
				}
			}

			/// <summary>
			/// True to reverse the alignment of numeric data in
			/// cells - e.g. align left rather than right
			/// </summary>
			public bool ReverseNumericAlignment
			{
				get
				{
					return reverseNumericAlignment;
				}
				set
				{
					if (reverseNumericAlignment == value)
					{
						return;
					}
					reverseNumericAlignment = value;
					UpdateReverseNumericAlignment();
				}
			}

			private void UpdateReverseNumericAlignment()
			{
				var grid = GridControl.Parent as ToadGridControl;
				var conn = (grid != null) ? grid.Connection : null;
				foreach (GridColumn column in Columns)
				{
					if (Quest.Toad.Db.Connection.IsNumericType(column.ColumnType, conn))
					{
						if (reverseNumericAlignment)
						{
							column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
						}
						else
						{
							// Far is right alignment for left-to-right layouts, so clearing the
							// flag gives numbers their usual right alignment.
							column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
						}
					}
				}
			}
		}

		/// <summary>
		/// Derives from EventArgs so it can travel through InitAdapterDelegate as the event data.
		/// </summary>
		private sealed class InitAdapterData : EventArgs
		{
			public Connection Connection;
			public ToadDataAdapter Adapter;
			/// <summary>
			/// Not set by the constructor, so it stays null until a handler sets it.
			/// </summary>
			public string EditableMessage;

			public InitAdapterData(Connection connection, ToadDataAdapter adapter)
			{
				Connection = connection;
				Adapter = adapter;
			}
		}

		/// <summary>
		/// Signature used to pass adapter initialization data to a handler.
		/// </summary>
		private delegate void InitAdapterDelegate(object sender, InitAdapterData data);

		/// <summary>
		/// Holds one conversion request: the input value, the conversion source, and slots for the
		/// result and the task running it.
		/// </summary>
		private sealed class ConvertData
		{
			public object Original;
			public IFastConversion Connection;
			/// <summary>
			/// Result and Task stay null until the conversion code fills them in.
			/// </summary>
			public object Result;
			public IFastTask Task;

			public ConvertData(object original, IFastConversion connection)
			{
				Original = original;
				Connection = connection;
			}
		}

		public delegate void CustomNavigatorHandler(object sender, DevExpress.XtraEditors.NavigatorButtonClickEventArgs args);
		public delegate void CustomPostChangesHandler(object sender, CustomPostChangesEventArgs args);
		/// <summary>
		/// Gives a caller a way to load data into any IDataSourceControl it is handed.
		/// </summary>
		public interface ILoadData
		{
			void LoadData(IDataSourceControl grid);
		}

		/// <summary>
		/// Running totals for a summary: decimal sum, counts of all, numeric and selected values,
		/// and the individual values as doubles.
		/// </summary>
		private class CalcValue
		{
			public decimal Value;
			public int Count;
			public int NumericalCount;
			public int SelectedCount;
			public List<double> Values = new List<double>();
		}

		/// <summary>
		/// Pairs the table being saved with any exception raised while saving, so the caller can
		/// check exc afterwards.
		/// </summary>
		private class SaveChanges
		{
			public readonly FastTable table;
			public Exception exc;
			public SaveChanges(FastTable table)
			{
				this.table = table;
			}
		}
		/// <summary>
		/// Signature for passing a new focused row handle to a handler.
		/// </summary>
		private delegate void SetFocusedHandleDelegate(int newHandle);

		private sealed class SelectMenuItem : DXMenuItem
		{
			private GridColumn column;

			public SelectMenuItem(GridColumn column)
			{
				Caption = Global.GetString(typeof(ToadGridControl), "Select Column");
				this.column = column;
				this.Image = Global.ImageList.Images[558];
				this.Click += new EventHandler(Clicked);
			}

			public void Clicked(Object sender, EventArgs args)
			{
				// The cast requires the column to belong to a GridView; a column from another view
				// type causes an InvalidCastException.
				GridView view = (GridView) column.View;
				// The comparison is exact, so only Shift alone or Control alone keeps the current
				// selection; Shift+Control together still clears it.
				if (!((Control.ModifierKeys == Keys.Shift) || (Control.ModifierKeys == Keys.Control)))
				{
					view.ClearSelection();
				}
				// Selects the column's cells from the first row handle to the last, e.g. rows 0 to
				// 49 when RowCount is 50.
				view.SelectCellAnchorRange(0, column, view.RowCount - 1, column);
			}
		}

		private class PinMenuItem : DXMenuCheckItem
		{
			private GridColumn column;
			private FixedStyle style;

			/// <summary>
			/// The item starts checked when the column is already fixed with this item's style.
			/// </summary>
			public PinMenuItem(String caption, FixedStyle style, GridColumn column) : base(caption, column.Fixed == style)
			{
				this.column = column;
				this.style = style;
				this.Click += new EventHandler(Clicked);
			}

			public void Clicked(Object sender, EventArgs e)
			{
				// Setting Fixed moves the column to the pinned area, or out of it when the style
				// is FixedStyle.None.
				column.Fixed = style;
			}
		}

		private class FitToHeaderMenuItem : DXMenuItem
		{
			public FitToHeaderMenuItem(GridView gridView)
			{
				Caption = Global.GetString(typeof(ToadGridControl), "Fit to Headers");
				this.Click += new EventHandler(FitToHeaderMenuItemClick);
				// The view is kept in Tag and read back from the clicked item in the handler,
				// instead of in a field.
				this.Tag = gridView;
			}

			private void FitToHeaderMenuItemClick(object sender, EventArgs e)
			{
				DXMenuItem item = sender as DXMenuItem;
				GridView view = item.Tag as GridView;

				if (view != null)
				{
					// The current limit, e.g. 100, is saved so it can be restored after the single
					// best-fit pass.
					int count = view.BestFitMaxRowCount;
					// Zero is in force only for the BestFitColumns call that follows; the saved
					// limit is restored right after it.
					view.BestFitMaxRowCount = 0;
					view.BestFitColumns();
					view.BestFitMaxRowCount = count;
				}
			}
		}
		/// <summary>
		/// Signature for handlers that receive a GridDoubleClickArgs.
		/// </summary>
		public delegate void GridDoubleClickHandler(Object sender, GridDoubleClickArgs args);
		/// <summary>
		/// The args sent during the <see cref="event GridDoubleClickHandler"/> event
		/// </summary>
		public sealed class GridDoubleClickArgs : EventArgs
		{
			/// <summary>
			/// The row handle of the GridView row that the user double clicked
			/// </summary>
			public readonly int RowHandle;
			/// <summary>
			/// The column that the user double clicked
			/// </summary>
			public readonly GridColumn Column;
			/// <summary>
			/// The GridView that the user double clicked
			/// </summary>
			public readonly ColumnView View;

			/// <summary>
			/// Internal, so only code in this assembly can create these args, with the clicked row
			/// handle, column and view.
			/// </summary>
			internal GridDoubleClickArgs(int rowHandle, GridColumn column, ColumnView view)
			{
				RowHandle = rowHandle;
				Column = column;
				View = view;
			}
		}

		/// <summary>
		/// Further key objects, each distinct by reference from the others.
		/// </summary>
		private static object ColumnsPopulatedEvent = new object();
		private static object ReadAllRowsEvent = new object();
		private static object GridDoubleClickEvent = new object();
		private static object GridDragStartEvent = new object();
		private static object SettingsChangingEvent = new object();
		private static object CardViewCreatedEvent = new object();
		private static object CustomRejectChangesEvent = new object();
		private static object CustomNavigatorRemoveEvent = new object();

		/// <summary>
		/// Like the other summary items below, this one stores the footer menu it was built for, a
		/// summary tag and a localized display format, and hands all three to
		/// GridGroupSummaryItemClick when clicked.
		/// </summary>
		private class NumbericalCountMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			/// <summary>
			/// The tag names which summary this item stands for when it is passed to
			/// GridGroupSummaryItemClick.
			/// </summary>
			private const String itemTag = "NumCnt";
			/// <summary>
			/// The "#" custom format prints the count with no decimals, e.g. 12 becomes "12".
			/// </summary>
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Num Count={0:#}");

			public NumbericalCountMenuItem( GridViewFooterMenu menu)
			{
				this.menu = menu;
				Image = Global.ImageList.Images[ 645];
				Caption = Global.GetString(typeof(ToadGridControl), "Numerical Count");
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				// Every footer summary item reaches the outer static GridGroupSummaryItemClick in
				// the same way; only the tag and format differ.
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class StandardDeviationMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "StdDev";
			/// <summary>
			/// "#.###" keeps up to three decimal places, e.g. 3.14159 is shown as "3.142".
			/// </summary>
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Std Dev={0:#.###}");

			public StandardDeviationMenuItem( GridViewFooterMenu menu)
			{
				this.menu = menu;
				Image = Global.ImageList.Images[ 642];
				Caption = Global.GetString(typeof(ToadGridControl), "Standard Deviation");
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class VarianceMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "Variance";
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Variance={0:#.###}");

			public VarianceMenuItem( GridViewFooterMenu menu)
			{
				this.menu = menu;
				Image = Global.ImageList.Images[ 643];
				// Here the tag also serves as the localization key for the caption, so renaming
				// the tag changes the caption text too; Sum, Min, Max, Count and Average do the
				// same.
				Caption = Global.GetString(typeof(ToadGridControl), itemTag);
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class GeometricMeanMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "GeoMean";
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Geo Mean={0:#.###}");

			public GeometricMeanMenuItem( GridViewFooterMenu menu)
			{
				this.menu = menu;
				Image = Global.ImageList.Images[ 644];
				Caption = Global.GetString(typeof(ToadGridControl), "Geometric Mean");
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class SumMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "Sum";
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Sum={0:#.###}");

			/// <summary>
			/// Unlike the four items above, which take fixed image-list entries, this item and the
			/// four after it take their image from the caller.
			/// </summary>
			public SumMenuItem( GridViewFooterMenu menu, System.Drawing.Image image)
			{
				this.menu = menu;
				Image = image;
				Caption = Global.GetString(typeof(ToadGridControl), itemTag);
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class MinMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "Min";
			/// <summary>
			/// "{0}" puts the value in with default formatting, so Min and Max values are shown
			/// without a number pattern.
			/// </summary>
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Min={0}");

			public MinMenuItem( GridViewFooterMenu menu, System.Drawing.Image image)
			{
				this.menu = menu;
				Image = image;
				Caption = Global.GetString(typeof(ToadGridControl), itemTag);
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class MaxMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "Max";
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Max={0}");

			public MaxMenuItem( GridViewFooterMenu menu, System.Drawing.Image image)
			{
				this.menu = menu;
				Image = image;
				Caption = Global.GetString(typeof(ToadGridControl), itemTag);
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class CountMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "Count";
			/// <summary>
			/// The same three-decimal pattern as Sum, so a whole count such as 12 prints as "12".
			/// </summary>
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Count={0:#.###}");

			public CountMenuItem( GridViewFooterMenu menu, System.Drawing.Image image)
			{
				this.menu = menu;
				Image = image;
				Caption = Global.GetString(typeof(ToadGridControl), itemTag);
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick(menu, itemTag, displayFormat);
			}
		}

		private class AverageMenuItem : DXMenuCheckItem
		{
			private GridViewFooterMenu menu;
			private const String itemTag = "Average";
			private String displayFormat = Global.GetString(typeof(ToadGridControl), "Avg={0:#.###}");

			public AverageMenuItem( GridViewFooterMenu menu, System.Drawing.Image image)
			{
				this.menu = menu;
				Image = image;
				Caption = Global.GetString(typeof(ToadGridControl), itemTag);
				Click += new EventHandler(Item_Click);
			}
			private void Item_Click(Object sender, EventArgs e)
			{
				GridGroupSummaryItemClick ( menu, itemTag, displayFormat);
			}
		}
	}
}
