using System;
using System.Xml.Serialization;

namespace Quest.Toad.DocumentRecovery
{
    /// <summary>
    /// One document kept for recovery: the document's own file (empty while it has none), the
    /// copy saved for recovery, and when that copy was saved.
    /// </summary>
    public sealed class RecoveryInfo
    {
        [XmlAttribute]
        public string DocumentFileName { get; set; }

        [XmlAttribute]
        public string RecoveryFileName { get; set; }

        [XmlAttribute]
        public DateTime LastSaveTime { get; set; }
    }
}
