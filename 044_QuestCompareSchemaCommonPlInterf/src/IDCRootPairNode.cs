using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IDCRootPairNode.
	/// </summary>
	public interface IDCRootPairNode : ICNSPairNode
	{
		/// <summary>
		/// Top-level pair exposing table and view pairs.
		/// </summary>
		ICNSPairTreeCollection Tables { get;}
		ICNSPairTreeCollection Views { get;}
	}
}
