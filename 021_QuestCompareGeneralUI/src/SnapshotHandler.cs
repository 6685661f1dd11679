/*
 * Handler signature for snapshot events carrying SnapshotEventArgs.
 */
namespace Quest.Compare.General.UI
{
	public delegate void SnapshotHandler( object sender, SnapshotEventArgs args );
}
