/*
 * Handler signature for collection-changing events, given CollectionChangingEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public delegate void CollectionChangingEventHandler(object sender, CollectionChangingEventArgs e);
}
