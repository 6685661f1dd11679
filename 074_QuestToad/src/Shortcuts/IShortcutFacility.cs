/*
 * Supplies the keyboard shortcuts as an array.
 */
namespace Quest.Toad.Shortcuts
{
    public interface IShortcutFacility
    {
        Shortcut[] GetShortcuts();
    }
}
