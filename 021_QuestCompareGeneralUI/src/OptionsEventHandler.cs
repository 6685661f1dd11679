/*
 * Handler signature for events that carry OptionsEventArgs.
 */
using DevExpress.XtraGrid;

namespace Quest.Compare.General.UI
{
	public delegate void OptionsEventHandler( object sender, OptionsEventArgs args );
}
