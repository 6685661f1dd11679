/*
 * Contract for controls that export their layout as T and restore it.
 */
namespace Quest.Toad.Gui
{
    public interface IControlLayoutSerialize<T>
    {
        T GetLayout();

        void RestoreLayout(T layout);
    }
}
