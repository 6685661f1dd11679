/*
 * Three-state boolean: True, False, or Default, which is the zero value.
 */
namespace Quest.Toad.Gui.StickerWindow
{
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }
}
