using ActiproSoftware.SyntaxEditor.Commands;

namespace Quest.Toad.Editor.Commands
{
	/// <summary>
	/// Starts searching forward as the user types: each key adds to the searched text and selects the
	/// next match; Escape or a movement key ends the search.
	/// </summary>
	public sealed class IncrementalSearchCommand : EditCommand
	{
		public override void Execute(EditCommandContext context)
		{
			context.View.FindReplace.IncrementalSearch.SearchUp = false;
			context.View.FindReplace.IncrementalSearch.Active = true;
		}
	}
}
