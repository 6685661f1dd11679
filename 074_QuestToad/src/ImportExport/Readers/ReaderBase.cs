using System;
using System.Data;
using Quest.FastData;

namespace Quest.Toad.ImportExport.Readers
{
	/// <summary>
	/// Base of the import readers: reads the source into a table, whole or as a preview.
	/// </summary>
	public abstract class ReaderBase
	{
		/// <summary>Readers that only fill FastTables leave this as it is.</summary>
		protected virtual void ReadFileImplementation(DataTable targetTable)
		{
			throw new NotSupportedException(GetType().Name + " reads into FastTables only");
		}

		protected abstract void ReadFileImplementation(FastTable targetTable);

		protected abstract void LoadPreviewTable(int minRows, object previewTable);
	}
}
