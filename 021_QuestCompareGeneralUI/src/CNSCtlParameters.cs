/*
 * Holds three settable values behind virtual properties to satisfy ICNSCtlParameters: an assembly,
 * a default syntax language and a stream.
 */
namespace Quest.Compare.General.UI
{
    public class CNSCtlParameters : Quest.Compare.General.SysInterfaces.ICNSCtlParameters
    {
        System.Reflection.Assembly m_asmbInstance;

        public virtual System.Reflection.Assembly InstanceAssembly
        {
            get { return m_asmbInstance; }
            set { m_asmbInstance = value; }
        }

        /// <summary>
        /// Stays Plain until a caller assigns another language.
        /// </summary>
        SyntaxLanguages.Language 
            m_synlanguageDefault = SyntaxLanguages.Language.Plain;
        
        public virtual SyntaxLanguages.Language DefaultSynLanguage
        {
            get { return m_synlanguageDefault; }
            set { m_synlanguageDefault = value; }
        }

        /// <summary>
        /// Stored as given; nothing in this class opens, reads or disposes the stream, so the
        /// caller controls its lifetime.
        /// </summary>
        System.IO.Stream m_ToadLanguageStream;

        public virtual System.IO.Stream ToadLanguageStream
        {
            get { return m_ToadLanguageStream; }
            set { m_ToadLanguageStream = value; }
        }
    }
}
