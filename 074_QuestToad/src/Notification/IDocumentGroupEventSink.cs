/*
 * Receiver for document-group change notifications with DocumentGroupChangedEventArgs.
 */
namespace Quest.Toad.Notification
{
    public interface IDocumentGroupEventSink
    {
        void GroupChanged(object sender, DocumentGroupChangedEventArgs args);
    }
}
