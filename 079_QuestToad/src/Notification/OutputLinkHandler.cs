/*
 * Event handler signature that carries OutputLinkArgs along with the sender.
 */
namespace Quest.Toad.Notification
{
    public delegate void OutputLinkHandler(object sender, OutputLinkArgs args);
}
