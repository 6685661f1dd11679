/*
 * Publishes action items and is passed back the items that were removed.
 */
namespace Quest.Toad.Plugin
{
    public interface IItemPublisher
    {
        ActionItem[] GetActionItems();
        void RemovedActionItems(ActionItem[] items); 
    }
}
