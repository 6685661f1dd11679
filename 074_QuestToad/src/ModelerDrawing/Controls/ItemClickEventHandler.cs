/*
 * Handler signature for item click events, given the sender and ItemClickEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.Controls
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
