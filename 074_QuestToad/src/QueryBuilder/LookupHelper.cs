using Quest.PersistentCache;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Lookup tables of columns: the table whose rows describe a column's codes, kept in the
	/// persistent cache under the column's location and shown on the column as its "lookup"
	/// attribute.
	/// </summary>
	internal static class LookupHelper
	{
		private const string AttributeName = "lookup";

		private static string CacheId(ColumnObject column)
		{
			ITrl trl = column == null ? null : column.Tag as ITrl;
			return trl == null ? null : Global.PrepareForSelectParameter(trl.Location);
		}

		/// <summary>
		/// The column selected in the diagram's active table.
		/// </summary>
		public static ColumnObject CurrentColumn(DiagramControl diagramControl)
		{
			TableObject table = diagramControl.ActiveObject as TableObject;
			if (table != null)
				return table.ActiveColumn;
			return diagramControl.ActiveObject as ColumnObject;
		}

		/// <summary>
		/// Asks for the lookup table of the current column and keeps it.
		/// </summary>
		public static void ShowLookupTableWiz(DiagramControl diagramControl)
		{
			ColumnObject column = CurrentColumn(diagramControl);
			string id = CacheId(column);
			if (id == null)
				return;
			string current = column.GetAttribute(AttributeName) as string;
			string lookup = LineInputForm.Show(Global.GetString(typeof(LookupHelper), "Lookup Table"),
				Global.GetString(typeof(LookupHelper), "Table that describes the values of {0}:", column.Name), current ?? string.Empty);
			if (string.IsNullOrEmpty(lookup))
				return;
			PersistentCache.PersistentCache.InsertUpdate(id, DimensionTypes.LookupTableValues, lookup);
			column.SetAttribute(AttributeName, lookup);
		}

		public static void DeleteLookupInfo(ColumnObject column, DiagramControl diagramControl)
		{
			string id = CacheId(column);
			if (id == null)
				return;
			if (PersistentCache.PersistentCache.Contains(id, DimensionTypes.LookupTableValues))
				PersistentCache.PersistentCache.Delete(id, DimensionTypes.LookupTableValues);
			column.SetAttribute(AttributeName, null);
		}

		/// <summary>
		/// Puts the kept lookup table, if any, back on the column.
		/// </summary>
		public static void RestoreColumnLookupInfo(ColumnObject column)
		{
			string id = CacheId(column);
			if (id != null && PersistentCache.PersistentCache.Contains(id, DimensionTypes.LookupTableValues))
				column.SetAttribute(AttributeName, PersistentCache.PersistentCache.GetValue(id, DimensionTypes.LookupTableValues));
		}

		/// <summary>
		/// A lookup kept or dropped elsewhere is shown on the diagram's columns.
		/// </summary>
		public static void PersistentCacheChange(object sender, PersistentCacheArgs args, DiagramControl diagramControl)
		{
			if (args.cacheType != DimensionTypes.LookupTableValues)
				return;
			foreach (TableObject table in diagramControl.Tables)
			{
				foreach (ColumnObject column in table.Columns)
				{
					if (CacheId(column) == args.cacheId)
					{
						column.SetAttribute(AttributeName, null);
						RestoreColumnLookupInfo(column);
					}
				}
			}
		}
	}
}
