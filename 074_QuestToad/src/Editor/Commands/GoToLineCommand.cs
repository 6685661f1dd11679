/*
 * Opens the go-to-line dialog modally on the command's editor, then disposes the dialog once it
 * closes.
 */
using ActiproSoftware.SyntaxEditor.Commands;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Commands
{
	public sealed class GoToLineCommand : EditCommand
	{
		public override void Execute(EditCommandContext context)
		{
			GoToLineForm frm = new GoToLineForm(context.SyntaxEditor);
			frm.ShowDialog();
			frm.Dispose();
		}
	}
}
