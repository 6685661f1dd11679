/*
 * Serializable snapshot of a ToadGridControl's view state: the saved layouts of its grid and card
 * views, which of them is the main view, and the focused row and column. SaveCustomization fills
 * the snapshot from a live grid, and ReadCustomization applies it back. Both layouts are restored
 * before the main view is switched and focus is set again.
 */
using System;
using System.Xml.Serialization;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using System.IO;

namespace Quest.Toad.Grid
{
	[Serializable]
	public sealed class ToadGridCustomization
	{
		private bool				showCardView;

		private int					lastFocusedRowHandle;
		private int					lastFocusedColumn;
		private byte[]				cardLayout;
		private byte[]				gridLayout;

		public bool ShowCardView
		{
			get { return showCardView; }
			set { showCardView = value; }
		}

		public int LastFocusedRowHandle
		{
			get { return lastFocusedRowHandle; }
			set { lastFocusedRowHandle = value; }
		}

		public byte[] CardLayout
		{
			get { return cardLayout; }
			set { cardLayout = value; }
		}

		public byte[] GridLayout
		{
			get { return gridLayout; }
			set { gridLayout = value; }
		}

		public int LastFocusedColumn
		{
			get { return lastFocusedColumn; }
			set { lastFocusedColumn = value; }
		}

		/// <summary>
		/// Both layout arrays must be non-null, since MemoryStream rejects null. Only a switch to
		/// the card view happens here; when ShowCardView is false, the current main view is left as
		/// it is.
		/// </summary>
		public static void ReadCustomization(ToadGridControl grid, ToadGridCustomization customization)
		{
			using (MemoryStream ms = new MemoryStream(customization.GridLayout))
			{
				grid.GridView.RestoreLayoutFromStream(ms);
			}

			using (MemoryStream ms = new MemoryStream(customization.CardLayout))
			{
				grid.CardView.RestoreLayoutFromStream(ms);
			}

			if (customization.ShowCardView)
			{
				grid.GridControl.MainView = grid.CardView;
			}

			DevExpress.XtraGrid.Views.Base.ColumnView view = grid.GridControl.MainView as DevExpress.XtraGrid.Views.Base.ColumnView;
			if (view != null)
			{
				// The row handle is checked because the rows may differ from those present when it
				// was saved. The column index is bounds-checked too, so negative or stale values
				// are skipped.
				if (view.IsValidRowHandle(customization.LastFocusedRowHandle))
				{
					view.SelectRow(customization.LastFocusedRowHandle);
					view.FocusedRowHandle = customization.LastFocusedRowHandle;
				}

				if (customization.LastFocusedColumn >= 0 && view.Columns.Count > customization.LastFocusedColumn)
				{
					view.FocusedColumn = view.Columns[customization.LastFocusedColumn];
				}
			}
		}

		/// <summary>
		/// The row handle is stored as is. When no column has focus, 0 is stored, so a later
		/// restore focuses the first column.
		/// </summary>
		public static void SaveCustomization(ToadGridControl grid, ToadGridCustomization customization)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				grid.GridView.SaveLayoutToStream(ms);
				customization.GridLayout = ms.ToArray();
			}

			using (MemoryStream ms = new MemoryStream())
			{
				grid.CardView.SaveLayoutToStream(ms);
				customization.CardLayout = ms.ToArray();
			}

			// ShowCardView records whether the card view is currently shown.
			if (grid.GridControl.MainView == grid.CardView)
			{
				customization.ShowCardView = true;
			}
			else
			{
				customization.ShowCardView = false;
			}

			DevExpress.XtraGrid.Views.Base.ColumnView view = grid.GridControl.MainView as DevExpress.XtraGrid.Views.Base.ColumnView;
			if (view != null)
			{
				customization.LastFocusedRowHandle = view.FocusedRowHandle;
				if (view.FocusedColumn != null)
				{
					customization.LastFocusedColumn = view.Columns.IndexOf(view.FocusedColumn);
				}
				else
				{
					customization.LastFocusedColumn = 0;
				}
			}
		}
	}
}
