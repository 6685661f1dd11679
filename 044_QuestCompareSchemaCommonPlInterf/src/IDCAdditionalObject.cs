using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IDCAdditionalObject.
	/// </summary>
	public interface IDCAdditionalObject : ICNSPairNode
	{ 
		/// <summary>
		/// Links an attached object, such as a data diff, back to the pair it belongs to.
		/// </summary>
		ICNSPairNode OwnerPairNode { get; set;}
	}
}
