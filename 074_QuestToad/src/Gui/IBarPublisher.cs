/*
 * Supplies DevExpress BarItem objects and receives the items that were removed.
 */
using DevExpress.XtraBars;

namespace Quest.Toad.Gui
{
    public interface IBarPublisher
    {
        BarItem[] GetBarItems();

        void RemovedItems(BarItem[] items);
    }
}
