/*
 * Event handler signature whose event data is a SelectErrorContextArgs.
 */
namespace Quest.Toad.Doe
{
    public delegate void SelectErrorContextHandler(object sender, SelectErrorContextArgs args);
}
