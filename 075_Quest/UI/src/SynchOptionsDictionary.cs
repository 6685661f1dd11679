using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Synchronization options per destination server type; a type not yet set gets the defaults.
    /// </summary>
    [Serializable]
    public class SynchOptionsDictionary : Dictionary<ServerType, SynchOptions>
    {
        public SynchOptionsDictionary()
        {
        }

        protected SynchOptionsDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public new SynchOptions this[ServerType type]
        {
            get
            {
                SynchOptions options;
                if (!TryGetValue(type, out options))
                    base[type] = options = new SynchOptions();
                return options;
            }
            set { base[type] = value; }
        }
    }
}
