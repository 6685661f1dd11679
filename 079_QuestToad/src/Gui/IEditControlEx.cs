/*
 * Extra edit control members: a save that returns a bool, Recyclable, and a suggested extension
 * and file name.
 */
namespace Quest.Toad.Gui
{
    public interface IEditControlEx
    {
        bool DoFileSaveEx();
        bool Recyclable { get; }

        string PreferredExtension { get; }
        string SuggestedFileName { get; }
    }
}
