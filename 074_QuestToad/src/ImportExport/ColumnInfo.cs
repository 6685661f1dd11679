namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Column Information of MS proprietary XML/EXcel
	/// </summary>
	public struct ColumnInfo
	{
		/// <summary>Actual Position in Recordset</summary>
		public readonly int Index;

		/// <summary>Is field unicode</summary>
		public readonly bool IsUnicode;

		/// <summary>Is field binary</summary>
		public readonly bool IsBinary;

		/// <summary>
		/// Column Information
		/// </summary>
		/// <param name="i">Position in Recordset</param>
		/// <param name="u">Unicode?</param>
		/// <param name="b">Binary?</param>
		public ColumnInfo(int i, bool u, bool b)
		{
			// Index is the column's position in the source recordset, so it need not match the
			// position in the target table.
			Index = i;
			// The unicode and binary flags are independent, so a column may carry neither, one or
			// both.
			IsUnicode = u;
			IsBinary = b;
		}

	}

}
