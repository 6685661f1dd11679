using ActiproSoftware.SyntaxEditor.Commands;

namespace Quest.Toad.Editor.Commands
{
	/// <summary>
	/// Scrolls the view up by one line, keeping the caret within the visible lines.
	/// </summary>
	public sealed class ScrollUpCommand : EditCommand
	{
		public override void Execute( EditCommandContext context )
		{
			context.View.FirstVisibleDisplayLineIndex--;

			// The bottom visible line is the new first line plus the visible count minus one, e.g.
			// 10 + 30 - 1 = 39.
			int visibleBottomLineIndex = context.View.FirstVisibleDisplayLineIndex + context.View.VisibleDisplayLineCount - 1;
			// The caret is moved only when scrolling left it below the view.
			if( context.SyntaxEditor.Caret.DocumentPosition.Line > visibleBottomLineIndex )
			{
				context.View.GoToLine( visibleBottomLineIndex );
			}

		}
	}
}
