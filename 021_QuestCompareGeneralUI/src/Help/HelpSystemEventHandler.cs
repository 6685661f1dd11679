/*
 * Signature for OnHelp subscribers, which receive the chosen help item and the modal flag.
 */
namespace Quest.Compare.General.UI.Help
{
	public delegate void HelpEventHandler( object sender, HelpSystemEventArgs args );
}
