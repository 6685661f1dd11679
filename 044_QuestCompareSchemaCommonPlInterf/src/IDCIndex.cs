using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IDCIndex.
	/// </summary>
	public interface IDCIndex : ICNSNode
	{
		/// <summary>
		/// Index flags. A primary index is reported separately from a unique one.
		/// </summary>
		bool IsPrimary { get;}
		bool IsUnique { get;}
	}
}
