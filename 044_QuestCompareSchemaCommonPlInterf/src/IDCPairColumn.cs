namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// A pair of table columns, as the data compare sees it.
	/// </summary>
	public interface IDCPairColumn : ICNSPairNode
	{
	}
}
