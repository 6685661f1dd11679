/*
 * Handler signature for SQL recall events, given SQLRecallEventArgs.
 */
namespace Quest.Toad.SQLRecall
{

    public delegate void SQLRecallEventHandler(object sender, SQLRecallEventArgs e);
}
