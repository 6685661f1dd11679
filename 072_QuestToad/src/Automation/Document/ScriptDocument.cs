/*
 * Root object for XML serialization of a script, written under the element name set by XmlRoot,
 * holding one XomlDocument through the read-write Xoml property.
 */
using System.Xml.Serialization;

namespace Quest.Toad.Automation.Document {
    [XmlRoot("ToadAutomationScript")] 
    public sealed class ScriptDocument {
        public ScriptDocument() {
        }

        public XomlDocument Xoml {
            get {
                return xoml;
            }
            set {
                xoml = value;
            }
        }

        #region Members
        XomlDocument xoml;
        #endregion
    }
}
