/*
 * Keeps named channels tied to one owner window. Add creates each channel with that window,
 * removing or clearing entries disposes their channels, and OnHandleChange passes a change of the
 * owner's handle to every channel.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Quest.Toad.Util.InterprocessDataCopy {
    public sealed class InterprocessDataCopyChannels : DictionaryBase {
        private NativeWindow owner;

        /// <summary>
        /// Enumerates the channel objects themselves rather than key-value entries.
        /// </summary>
        public IEnumerator GetEnumerator() {
            return Dictionary.Values.GetEnumerator();
        }

        /// <summary>
        /// Counting starts at 1, so index 1 gives the first channel in the dictionary's order, and
        /// 0 or a number past the count gives null.
        /// </summary>
        public InterprocessDataCopyChannel this[Int32 index] {
            get {
                InterprocessDataCopyChannel result = null;

                int i = 0;
                foreach (InterprocessDataCopyChannel key in Dictionary.Values) {
                    i++;
                    if (i == index) {
                        result = key;
                        break;
                    }
                }

                return result;
            }
        }

        public InterprocessDataCopyChannel this[string channelName] {
            get { return ((InterprocessDataCopyChannel)(Dictionary[channelName])); }
        }

        /// <summary>
        /// The channel name is the key, so each name holds one channel; adding a name already
        /// present makes the underlying Hashtable throw.
        /// </summary>
        public void Add(string channelName) {
            InterprocessDataCopyChannel channel = new InterprocessDataCopyChannel(owner, channelName);

            Dictionary.Add(channelName, channel);
        }

        public void Remove(string channelName) {
            Dictionary.Remove(channelName);
        }

        public bool Contains(string channelName) {
            return (Dictionary.Contains(channelName));
        }

        /// <summary>
        /// Disposes every channel before the base class drops the entries.
        /// </summary>
        protected override void OnClear() {
            foreach (InterprocessDataCopyChannel channel in Dictionary.Values) {
                channel.Dispose();
            }

            base.OnClear();
        }

        protected override void OnRemoveComplete(Object key, Object data) {
            ((InterprocessDataCopyChannel)data).Dispose();

            base.OnRemove(key, data);
        }

        /// <summary>
        /// Forwards the owner's handle change to each channel.
        /// </summary>
        public void OnHandleChange() {
            foreach (InterprocessDataCopyChannel channel in Dictionary.Values) {
                channel.OnHandleChange();
            }
        }

        internal InterprocessDataCopyChannels(NativeWindow owner) {
            this.owner = owner;
        }
    }
}
