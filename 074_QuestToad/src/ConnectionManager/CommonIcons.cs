using Quest.Toad.Controls;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>Indexes in the global image list of the common glyphs the connection menu uses.</summary>
	public enum CommonIcons
	{
		DeleteItem = Icons.Delete,
		Properties = Icons.Properties
	}
}
