/*
 * Passes the command to PopPositionIndicator of the hosting EditorForm; it does nothing unless the
 * editor sits in an EditorControl directly inside that form.
 */
using ActiproSoftware.SyntaxEditor.Commands;

namespace Quest.Toad.Editor.Commands
{
	public sealed class PopPositionIndicatorCommand : EditCommand
	{
		public override void Execute(EditCommandContext context)
		{
			if (context.SyntaxEditor.Parent is EditorControl && context.SyntaxEditor.Parent.Parent is EditorForm)
			{
				(context.SyntaxEditor.Parent.Parent as EditorForm).PopPositionIndicator();
			}
		}
	}
}
