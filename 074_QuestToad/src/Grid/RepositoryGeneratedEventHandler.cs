/*
 * Event handler signature whose event data is a RepositoryGeneratedEventArgs.
 */
namespace Quest.Toad.Grid
{
    public delegate void RepositoryGeneratedEventHandler(object sender, RepositoryGeneratedEventArgs args);
}
