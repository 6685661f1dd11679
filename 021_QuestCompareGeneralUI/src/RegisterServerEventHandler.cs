/*
 * Handler signature for server registration events carrying RegisterServerEventArgs.
 */
using Quest.Compare.General.Sys;
using DevExpress.XtraGrid;

namespace Quest.Compare.General.UI
{
	public delegate void RegisterServerEventHandler( object sender, RegisterServerEventArgs args );
}
