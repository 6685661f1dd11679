/*
 * Where a shortcut applies: globally, in the SQL editor, or in generic editors.
 */
namespace Quest.Toad.Shortcuts
{
    public enum Scope
    {
        Global,
        SqlEditor,
        GenericEditor
    }
}
