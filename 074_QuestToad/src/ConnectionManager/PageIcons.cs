using Quest.Toad.Controls;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>Indexes in the global image list of the connection menu's page glyphs (ConnectionMenu).</summary>
	public enum PageIcons
	{
		ConnectLarge = Icons.Connection,
		DisconnectLarge = Icons.CurrentDisconnectedConnection,
		Commit = Icons.Commit,
		Rollback = Icons.Rollback,
		Tree = Icons.DatabaseBrowser,
		SqlPerspective = Icons.Editor,
		FlowVertical = Icons.QueryBuilder
	}
}
