using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.Util;
using TextRenderer = System.Windows.Forms.TextRenderer;
using TextFormatFlags = System.Windows.Forms.TextFormatFlags;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// Typed access to the rows of a grid view bound to a list of T, and a text column with an
	/// icon before the text, both taken from the row object.
	/// </summary>
	public static class GridControlHelper
	{
		/// <summary>Adds the unbound column showing text and image of each row's object.</summary>
		public static GridColumn AddImageColumn<T>(GridView view, string name, int visibleIndex, Func<T, string> getText, Func<T, Image> getImage) where T : class
		{
			GridColumn column = new GridColumn();
			column.Name = column.FieldName = name;
			column.Caption = Global.GetString(typeof(GridControlHelper), name);
			column.UnboundType = UnboundColumnType.String;
			view.Columns.Add(column);
			column.VisibleIndex = visibleIndex;
			view.CustomColumnDisplayText += (sender, e) =>
			{
				if (e.Column == column)
					e.DisplayText = getText(view.DataController.GetListRow(e.ListSourceRowIndex) as T) ?? string.Empty;
			};
			view.CustomDrawCell += (sender, e) =>
			{
				if (e.Column != column)
					return;
				T item = view.GetRow(e.RowHandle) as T;
				Image image = getImage(item);
				Rectangle bounds = e.Bounds;
				if (image != null)
				{
					e.Graphics.DrawImage(image, bounds.X + 1, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
					bounds = new Rectangle(bounds.X + image.Width + 3, bounds.Y, Math.Max(0, bounds.Width - image.Width - 3), bounds.Height);
				}
				TextRenderer.DrawText(e.Graphics, getText(item) ?? string.Empty, view.GridControl.Font, bounds, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				e.Handled = true;
			};
			return column;
		}

		/// <summary>The object of the focused row; null when no row is focused.</summary>
		public static T GetFocusedObject<T>(GridView view) where T : class
		{
			return view.GetFocusedRow() as T;
		}

		/// <summary>The objects of the selected rows (group rows left out).</summary>
		public static IList<T> GetSelectedObjects<T>(GridView view) where T : class
		{
			return view.GetSelectedRows().Select(handle => view.GetRow(handle) as T).Where(item => item != null).ToList();
		}
	}
}
