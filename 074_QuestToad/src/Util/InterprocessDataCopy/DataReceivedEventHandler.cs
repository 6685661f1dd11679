/*
 * Signature of the handlers that receive data sent over an interprocess channel.
 */
namespace Quest.Toad.Util.InterprocessDataCopy
{
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
}
