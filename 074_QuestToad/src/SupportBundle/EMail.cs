/*
 * Internal list of the mail destinations used for support.
 */
namespace Quest.Toad.SupportBundle
{
    internal enum EMail
    {
        QuestSupport,
        ToadMailList,
        YahooGroup,
        CloudSupport,
    }
}
