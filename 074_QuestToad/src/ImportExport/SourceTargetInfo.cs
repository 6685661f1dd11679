using System;
using System.IO;
using Quest.Toad.Db;
using Quest.Toad.ImportExport.Readers;
using Quest.Toad.Trl;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// One item of an import: the source file and its reader, the target table (new or
	/// existing, with how to create or empty it) and how to treat bad rows.
	/// </summary>
	public class SourceTargetInfo
	{
		public string DisplayName { get; set; }
		public FileInfo FileInfo { get; set; }
		public ReaderBase Reader { get; set; }
		public ITrl TargetTrl { get; set; }

		/// <summary>The connection of the target table.</summary>
		public IConnection Connection
		{
			get { return TargetTrl == null ? null : TargetTrl.Connection; }
		}

		public int FirstDataRow { get; set; }
		public string DateFormat { get; set; }
		public string DiscardFile { get; set; }
		public bool DiscarderrorRows { get; set; }
		public bool IgnoreDuplicateRows { get; set; }
		public bool IdentityInserts { get; set; }
		public bool NewTable { get; set; }
		public string NewTableName { get; set; }
		public string NewTableColumnType { get; set; }
		public int NewTableColumnSize { get; set; }
		public string TablespaceName { get; set; }
		public string ZOSDatabaseName { get; set; }
		public bool RecreateTable { get; set; }
		public bool TruncateTable { get; set; }
		public bool CreateSnapshot { get; set; }
	}
}
