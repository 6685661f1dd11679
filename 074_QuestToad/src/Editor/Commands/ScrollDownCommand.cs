/*
 * Scrolls the view down one display line while keeping the caret in view.
 */
using ActiproSoftware.SyntaxEditor.Commands;
using System.Windows.Forms;

namespace Quest.Toad.Editor.Commands
{
    /// <summary>
    /// Command handler for scroll down.
    /// </summary>
    public sealed class ScrollDownCommand : EditCommand
    {
        public override void Execute(EditCommandContext context)
        {
            context.View.FirstVisibleDisplayLineIndex += 1;
            // If the caret's line is now above the top of the view, the caret moves to the new
            // first visible line.
            if (context.SyntaxEditor.Caret.DocumentPosition.Line < context.View.FirstVisibleDisplayLineIndex)
                context.View.GoToLine(context.View.FirstVisibleDisplayLineIndex);
        }
    }
}
