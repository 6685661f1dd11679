/*
 * Exposes the column and index pair collections of a compared table pair, plus its coincident
 * columns and unique keys.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	public interface IDCPairTable : ICNSPairNode
	{
		ICNSPairTreeCollection GetCoincidentColumns();
		ICNSPairTreeCollection GetCoincidentUniques();

		ICNSPairTreeCollection Indexes { get;}
		ICNSPairTreeCollection Columns { get;}

	}
}
