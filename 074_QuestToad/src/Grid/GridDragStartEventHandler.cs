/*
 * Event handler signature whose event data is a GridDragStartEventArgs.
 */
namespace Quest.Toad.Grid
{
    public delegate void GridDragStartEventHandler(object sender, GridDragStartEventArgs args);
}
