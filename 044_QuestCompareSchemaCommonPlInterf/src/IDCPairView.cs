namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IDCPairView.
	/// </summary>
	public interface IDCPairView : ICNSPairNode
	{
		/// <summary>
		/// Views expose a plain tree of columns but a paired tree of indexes.
		/// </summary>
		ICNSPairTreeCollection Indexes { get;}
		ICNSTreeCollection Columns { get;}
	}
}
