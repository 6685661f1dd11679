using System.Collections.Specialized;
using System.Xml;

namespace Quest.Toad.Gui.Session
{
    /// <summary>
    /// An ISessionSaver is an entity that understands how the set of inter-related pieces that
    /// are usually referred to as a "project" should be persisted.
    /// </summary>
    public interface ISessionSaver
    {
        /// <summary>
        /// Save the project into the Xml file
        /// </summary>
        void SaveSession(XmlElement rootElem, StringCollection settings);

        /// <summary>
        /// Restore a project from the Xml file
        /// </summary>
        void RestoreSession(XmlElement rootElem, StringCollection settings);

        /// <summary>
        /// Get the Xml project file setting name list
        /// </summary>
        StringCollection GetSettings();

        /// <summary>
        /// Translate the Xml project file setting name to the image name in the 
        /// object navigator
        /// </summary>
        string TranslateSetting(string name);
    }
}
