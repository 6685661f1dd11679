/*
 * Carries the data for a message received over an interprocess copy channel: the channel name, the
 * payload object and the sender's timestamp. The receive time is stamped when the instance is
 * built.
 */
using System;

namespace Quest.Toad.Util.InterprocessDataCopy
{
    public sealed class DataReceivedEventArgs
    {
        private string channelName = "";
        private object data;
        private DateTime sent;
        private DateTime received;

        public string ChannelName
        {
            get
            {
                return channelName;
            }
        }

        public object Data
        {
            get
            {
                return data;
            }
        }

        public DateTime Sent
        {
            get
            {
                return sent;
            }
        }

        public DateTime Received
        {
            get
            {
                return received;
            }
        }

        internal DataReceivedEventArgs(string channelName, object data, DateTime sent)
        {
            this.channelName = channelName;
            this.data = data;
            this.sent = sent;
            // Received comes from DateTime.Now at construction, so comparing it with Sent is only
            // meaningful when Sent is also local time.
            received = DateTime.Now;
        }
    }
}
