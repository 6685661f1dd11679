/*
 * Loads images, icons and strings from one embedded .resources blob. Init opens it on first use
 * and caches it in static fields. Because all state is static, the assembly given to the
 * constructor applies process-wide, and only if it is set before the first lookup. Each getter
 * returns null when the blob is missing, the name is absent or the stored object is of another
 * type.
 */
using System.Reflection;
using System.Resources ;
using System.IO ;
using System.Drawing ;
namespace Quest.Windows.UI.Shared
{
    internal class ResourceExtractor
    {
                private static Assembly m_Assembly;
                private static ResourceSet m_resSet;
                private static Stream m_stream;
                #region Constructors...
                /// <summary>
                /// This overwrites the static assembly for every user of the class. Once the
                /// ResourceSet is cached, a new assembly has no effect.
                /// </summary>
                public ResourceExtractor(Assembly _Assembly)
                {
                                m_Assembly = _Assembly;
                }
                public ResourceExtractor()
                {
                }
                #endregion
                #region Methods…
                public static Image GetImageFromResources(string _sResourceName)
                {
                                Image img = null;
                                if(Init())
                                {
                                                img = m_resSet.GetObject(_sResourceName) as Image ;
                                }
                                return img;
                }
                public static System.Drawing.Icon GetIconFromResources(string _sResourceName)
                {
                                System.Drawing.Icon img = null;
                                if(Init())
                                {
                                                img = m_resSet.GetObject(_sResourceName) as System.Drawing.Icon;
                                }
                                return img;
                }
                /// <summary>
                /// Builds the resource name from the assembly name. For example, an assembly named
                /// "Quest.App" gives "Quest.App.Resources.Resource.resources". Without an assembly
                /// it uses the one containing this code. If no stream is found, it returns false
                /// and tries again on the next call.
                /// </summary>
                protected static bool Init()
                {
                                if(m_resSet != null)
                                                return true ;
                                if(m_Assembly == null)
                                                m_Assembly = Assembly.GetExecutingAssembly() ;
                                string  sResName = m_Assembly.GetName().Name + ".Resources.Resource" ;
                                sResName = sResName + ".resources"  ;
                                if(m_stream ==  null)
                                                m_stream = m_Assembly.GetManifestResourceStream(sResName)  ;
                                if( m_resSet == null && m_stream != null)
                                                m_resSet = new ResourceSet(m_stream);
                                return (m_resSet != null ) ;
                }
                /// <summary>
                /// Formats only when arguments are given. For example, "Job {0} failed" with "A"
                /// gives "Job A failed". With no arguments the raw text is returned, braces
                /// included. If a placeholder index exceeds the argument count, string.Format
                /// throws FormatException.
                /// </summary>
                public static string GetStringFromResources(string _sResourceName,params string[] args)
                {
                                string sRet = null ;
                                if(Init())
                                {
                                                sRet = m_resSet.GetObject(_sResourceName) as string ;
                                }
                                if(sRet != null && args.Length > 0)
                                {
                                                sRet = string.Format(sRet, args) ;
                                                
                                }
                                return sRet;
                }

                #endregion

    }
}
