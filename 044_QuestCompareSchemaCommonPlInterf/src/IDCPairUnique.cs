namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IDCPairUnique.
	/// </summary>
	public interface IDCPairUnique : ICNSPairNode
	{
		/// <summary>
		/// Names of the columns that make up the unique key.
		/// </summary>
		string[] GetColumnsList();
	}
}
