namespace Quest.Toad.Editor.Commands
{
    using System.Windows.Forms;
    using ActiproSoftware.SyntaxEditor.Commands;

    /// <summary>
    /// Represents a command that changes the character casing of text in the editor view to upper case.
    /// </summary>
    public sealed class UpperCaseCommand : EditCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">The context of the command.</param>
        public override void Execute(EditCommandContext context)
        {
            // Applies upper casing through the view, leaving the choice of which text to change to
            // the editor.
            context.View.ChangeCharacterCasing(CharacterCasing.Upper);
        }
    }
}
