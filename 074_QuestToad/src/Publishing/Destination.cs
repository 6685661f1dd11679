/*
 * Where publishing sends its output: local storage or the team server.
 */
namespace Quest.Toad.Publishing
{
    public enum Destination
    {
        LocalStorage,
        TeamServer
    }
}
