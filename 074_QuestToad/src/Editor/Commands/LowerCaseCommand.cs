using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;
using EditCommand = ActiproSoftware.SyntaxEditor.Commands.EditCommand;


namespace Quest.Toad.Editor.Commands
{
    /// <summary>
    /// Represents a command that converts the characters in the focused view to lower case.
    /// </summary>
    public sealed class LowerCaseCommand : EditCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">An <see cref="EditCommandContext"/> that specifies the executing context.</param>
        public override void Execute(EditCommandContext context)
        {
            // The view carries out the casing change itself, so the exact range that gets
            // lower-cased is decided by SyntaxEditor.
            context.View.ChangeCharacterCasing(CharacterCasing.Lower);
        }
    }
}
