/*
 * Passes serialized objects between processes of the same user through the file system. Each
 * listening process owns a folder, named after its process id, inside the channel folder. Send
 * writes one message file into every live listener's folder, and a timer in the listener reads,
 * deletes and forwards its files in order of write time. Listening follows the owner window:
 * OnHandleChange starts the timer once a handle exists, and stops it and deletes the process
 * folder when the handle is gone. A process whose window never gets a handle can still send but
 * receives nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Quest.Toad.Util.InterprocessDataCopy
{
    /// <summary>
    /// One named channel. Its folder (under the user's temporary folder) holds a sub folder
    /// per listening process; sending drops the serialized payload into each live listener's
    /// folder, and a listener picks its payloads up on the UI thread.
    /// </summary>
    public sealed class InterprocessDataCopyChannel : IDisposable
    {
        private readonly NativeWindow owner;
        private readonly string channelName;
        private readonly string channelFolder;
        private Timer poll;

        internal InterprocessDataCopyChannel(NativeWindow owner, string channelName)
        {
            this.owner = owner;
            // Keeps the name as given for ChannelName; only the local copy is made usable as a
            // file name below.
            this.channelName = channelName;
            string user = Environment.UserName;
            // Replaces every character not allowed in a file name, so "a/b" becomes "a_b" and both
            // parts can be folder names.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                channelName = channelName.Replace(c, '_');
                user = user.Replace(c, '_');
            }
            channelFolder = Path.Combine(Path.Combine(Path.GetTempPath(), "ToadChannels-" + user), channelName);
            // Called here as well, so a window that already has a handle starts listening at once.
            OnHandleChange();
        }

        public string ChannelName
        {
            get { return channelName; }
        }

        private string OwnFolder
        {
            get { return Path.Combine(channelFolder, Process.GetCurrentProcess().Id.ToString()); }
        }

        /// <summary>
        /// Listens while the owner window has a handle.
        /// </summary>
        internal void OnHandleChange()
        {
            // Checking poll keeps repeated calls from creating a second timer.
            if (owner.Handle != IntPtr.Zero && poll == null)
            {
                Directory.CreateDirectory(OwnFolder);
                poll = new Timer();
                // A Windows Forms timer ticks on the UI thread, so messages are picked up there
                // roughly every 300 ms.
                poll.Interval = 300;
                poll.Tick += new EventHandler(Poll_Tick);
                poll.Start();
            }
            else if (owner.Handle == IntPtr.Zero && poll != null)
            {
                StopListening();
            }
        }

        /// <summary>
        /// Sends the data to every other process listening on this channel (and to this one
        /// too unless skipSelf); returns the number of processes it was sent to.
        /// </summary>
        public int Send(object data, bool skipSelf)
        {
            // Returns 0 when no process has ever listened on this channel.
            if (!Directory.Exists(channelFolder))
                return 0;
            int self = Process.GetCurrentProcess().Id;
            int count = 0;
            foreach (string folder in Directory.GetDirectories(channelFolder))
            {
                int pid;
                // Folders whose names are not numbers are ignored.
                if (!int.TryParse(Path.GetFileName(folder), out pid) || (skipSelf && pid == self))
                    continue;
                if (!IsAlive(pid))
                {
                    // A folder left by a process that has exited is removed so later sends skip
                    // it. A failed delete is ignored, and the folder is tried again on the next
                    // send.
                    try { Directory.Delete(folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
                    continue;
                }
                // Writes under a .tmp name and renames the file afterwards; the listener only
                // looks for .msg files, so it never reads a half-written message.
                string temp = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
                using (FileStream fs = new FileStream(temp, FileMode.CreateNew, FileAccess.Write))
                {
                    // The send time travels with the data as the first element and becomes the
                    // event's timestamp.
                    new BinaryFormatter().Serialize(fs, new object[] { DateTime.Now, data });
                }
                File.Move(temp, Path.ChangeExtension(temp, ".msg"));
                count++;
            }
            return count;
        }

        private static bool IsAlive(int pid)
        {
            try
            {
                return !Process.GetProcessById(pid).HasExited;
            }
            catch (ArgumentException)
            {
                // GetProcessById throws ArgumentException when no process has that id.
                return false;
            }
        }

        private void Poll_Tick(object sender, EventArgs e)
        {
            string[] messages;
            try
            {
                // An IOException here, for example when the folder is gone, skips this tick.
                messages = Directory.GetFiles(OwnFolder, "*.msg");
            }
            catch (IOException)
            {
                return;
            }
            // Oldest file first, so handlers see messages in the order they were written.
            Array.Sort(messages, (a, b) => File.GetLastWriteTimeUtc(a).CompareTo(File.GetLastWriteTimeUtc(b)));
            foreach (string file in messages)
            {
                object[] payload;
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    payload = (object[])new BinaryFormatter().Deserialize(fs);
                }
                // Deleted after reading so the next tick does not deliver it a second time.
                File.Delete(file);
                // Only an owner that is an InterprocessDataCopy raises the event; otherwise the
                // message is read and deleted without being delivered.
                InterprocessDataCopy ipc = owner as InterprocessDataCopy;
                if (ipc != null)
                    ipc.OnDataReceived(new DataReceivedEventArgs(channelName, payload[1], (DateTime)payload[0]));
            }
        }

        private void StopListening()
        {
            poll.Stop();
            poll.Dispose();
            poll = null;
            // Deleting the folder stops senders from writing to this process.
            try { Directory.Delete(OwnFolder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        public void Dispose()
        {
            if (poll != null)
                StopListening();
        }
    }
}
