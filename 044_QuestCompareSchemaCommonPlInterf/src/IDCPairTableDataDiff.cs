/*
 * Compares the row data of a table pair. CompareData takes key columns, compare columns and
 * options, and the DataTable properties hold the equal, source-only, target-only and differing
 * rows with their counts. Script returns an ArrayList for the given direction.
 */
using System.Data;
using System.Collections;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IDCPairTableDataDiff.
	/// </summary>
	public interface IDCPairTableDataDiff : IDCAdditionalObject
	{
		ICNSPairNode PairTable { get; set; }
		DataTable EqualRows { get;}
		DataTable SourceOnly { get;}
		DataTable TargetOnly { get;}
		DataTable DifferentRows { get;}
		RowCounts RCounts { get;}
		void CompareData(string[] KeyColumns, string[] CompareColumns, DataToCompare ToCompare, ComparisionOptions ComparisionSettings);
		ArrayList Script(bool Direction, SynchOptions SyncOptions);
	}
}
