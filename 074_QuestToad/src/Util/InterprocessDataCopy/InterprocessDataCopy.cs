using System;
using System.Windows.Forms;

namespace Quest.Toad.Util.InterprocessDataCopy
{
    /// <summary>
    /// Passes data between instances of the application on named channels. A window that
    /// assigns its handle listens on its channels; any instance can send on a channel to the
    /// processes listening on it.
    /// </summary>
    public sealed class InterprocessDataCopy : NativeWindow, IDisposable
    {
        private readonly InterprocessDataCopyChannels channels;

        public InterprocessDataCopy()
        {
            channels = new InterprocessDataCopyChannels(this);
        }

        /// <summary>Raised on the listening window's thread for each payload received.</summary>
        public event DataReceivedEventHandler DataReceived;

        public InterprocessDataCopyChannels Channels
        {
            get { return channels; }
        }

        internal void OnDataReceived(DataReceivedEventArgs e)
        {
            DataReceivedEventHandler handler = DataReceived;
            if (handler != null)
                handler(this, e);
        }

        protected override void OnHandleChange()
        {
            base.OnHandleChange();
            channels.OnHandleChange();
        }

        public void Dispose()
        {
            channels.Clear();
            if (Handle != IntPtr.Zero)
                ReleaseHandle();
        }
    }
}
