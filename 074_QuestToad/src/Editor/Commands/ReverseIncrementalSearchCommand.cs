using ActiproSoftware.SyntaxEditor.Commands;

namespace Quest.Toad.Editor.Commands
{
	/// <summary>
	/// Starts searching backward as the user types: each key adds to the searched text and selects the
	/// next match; Escape or a movement key ends the search.
	/// </summary>
	public sealed class ReverseIncrementalSearchCommand : EditCommand
	{
		public override void Execute(EditCommandContext context)
		{
			context.View.FindReplace.IncrementalSearch.SearchUp = true;
			context.View.FindReplace.IncrementalSearch.Active = true;
		}
	}
}
