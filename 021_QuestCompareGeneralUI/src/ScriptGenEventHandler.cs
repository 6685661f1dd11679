/*
 * Handler signature for script-generation events carrying ScriptGenEventArgs.
 */
namespace Quest.Compare.General.UI
{
	public delegate void ScriptGenEventHandler( object sender, ScriptGenEventArgs args );
}
