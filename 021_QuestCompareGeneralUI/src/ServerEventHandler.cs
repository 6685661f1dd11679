/*
 * Handler signature for server events carrying ServerEventArgs.
 */
namespace Quest.Compare.General.UI
{
	public delegate void ServerEventHandler( object sender, ServerEventArgs args );
}
