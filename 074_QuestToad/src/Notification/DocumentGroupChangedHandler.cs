/*
 * Handler signature for document-group changes, given DocumentGroupChangedEventArgs.
 */
namespace Quest.Toad.Notification
{
    public delegate void DocumentGroupChangedHandler(object sender, DocumentGroupChangedEventArgs args);
}
