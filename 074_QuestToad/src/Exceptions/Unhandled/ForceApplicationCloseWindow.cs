namespace Quest.Toad.Exceptions.Unhandled
{
	/// <summary>
	/// Loaded at start (Global.InitMainDispatcherFromCurrentThread names it) so the shutdown
	/// types are ready before they are needed in a failing process.
	/// </summary>
	public class ForceApplicationCloseWindow
	{
	}
}
