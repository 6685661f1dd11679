/*
 * Handler signature for project-change events carrying ProjectChangedEventArgs.
 */
using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	public delegate void ProjectChangedEventHandler( object sender, ProjectChangedEventArgs args );
}
