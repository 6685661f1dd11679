using System;

namespace Quest.FastData
{
	/// <summary>
	/// Вспомогательный класс.
	/// </summary>
	public static class FastUtil
	{
		/// <summary>
		/// Переименовывает колонку.
		/// </summary>
		public static Boolean RenameCaption( FastTable table, String column, String caption )
		{
			// Lookup is case-insensitive; false means no column with that name exists.
			if( table.Columns.Contains( column ) )
			{
				FastColumn fastColumn = table.Columns[ column ];
				fastColumn.Caption = caption;
				return true;
			}

			return false;
		}
		/// <summary>
		/// Скрывает указанную колонку.
		/// </summary>
		public static Boolean HideColumn( FastTable table, String column)
		{
			// The null caption is stored as an empty string, so Caption then returns empty text
			// instead of the column name.
			return RenameCaption( table, column, null );
		}

		/// <summary>
		/// Удаляет временные файлы, созданные в каталоге "SpoolDirectory" библиотекой.
		/// </summary>
		public static void CleanupSpool()
		{
			FastTable.CleanupSpool();
		}
	}
}
