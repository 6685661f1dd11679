/*
 * Looks up images, icons and strings in one embedded .resources file, loading it on first use and
 * sharing it through static fields with every instance and subclass. Each Get method calls Init,
 * asks the ResourceSet for the object by name and casts it with as. A missing resource file, an
 * unknown name or an object of another type therefore all yield null. The stream is located
 * through the assembly passed to a constructor, if one ran before the first lookup, and otherwise
 * through the assembly that contains this code.
 */
using System;
using System.Resources;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Threading;

    namespace Quest.Windows.UI.Shared
    {
        internal class ResourceExtractor
        {
            /// <summary>
            /// Sets the shared static assembly for all callers; once the ResourceSet is built, this
            /// has no effect.
            /// </summary>
            public ResourceExtractor(Assembly _Assembly)
            {
                m_Assembly = _Assembly;
            }

            public ResourceExtractor()
            {
            }

            public static Image GetImageFromResources(string _sResourceName)
            {
                System.Drawing.Image castedItem = null;
                if (Init())
                {
                    var item = m_resSet.GetObject(_sResourceName);
                    castedItem = item as System.Drawing.Image;
                }
                return castedItem;
            }

            public static Icon GetIconFromResources(string _sResourceName)
            {
                System.Drawing.Icon castedItem = null;
                if (Init())
                {
                    var item = m_resSet.GetObject(_sResourceName);
                    castedItem = item as System.Drawing.Icon;
                }
                return castedItem;
            }

            protected static bool Init()
            {
                //Static and syncObject lock explanation:
                //http://msdn.microsoft.com/en-us/library/c5kehkcz(VS.71).aspx

                if (m_resSet == null)
                {
                    bool bLocedTaken = false;
                    try
                    {
                        // This Monitor.Enter overload sets bLocedTaken only once the lock is held,
                        // so finally releases only a lock that was actually taken.
                        System.Threading.Monitor.Enter(m_syncObject, ref bLocedTaken);

                        if (m_resSet == null)
                        {
                            if (m_Assembly == null)
                                m_Assembly = Assembly.GetExecutingAssembly();

                            string sName = m_Assembly.GetName().Name;
                            // Example: an assembly named Foo reads the resource
                            // Foo.Resources.Resource.resources.
                            string sLog = sName + ".Resources.Resource.resources";

                            if (m_stream == null)
                                m_stream = m_Assembly.GetManifestResourceStream(sLog);

                            // If the stream is null, m_resSet stays null, so every later call
                            // repeats the lookup and returns false.
                            if ((m_resSet == null) && (m_stream != null))
                                m_resSet = new System.Resources.ResourceSet(m_stream);
                        };
                    }
                    finally
                    {
                        if (bLocedTaken)
                            System.Threading.Monitor.Exit(m_syncObject);
                    };
                };
                bool isInited = m_resSet != null;
                return isInited;

            }

            public static string GetStringFromResources(string _sResourceName, params string[] args)
            {
                System.String castedItem = null;

                if (Init())
                {
                    var item = m_resSet.GetObject(_sResourceName);
                    castedItem = item as System.String;
                }

                // Example: a stored "Job {0} failed" with args ["X"] gives "Job X failed"; with no
                // args the text is returned as stored.
                if (castedItem != null && args.Length > 0)
                    castedItem = String.Format(castedItem, args);
                return castedItem;
            }


            static Assembly m_Assembly = null;
            static ResourceSet m_resSet = null;
            static System.IO.Stream m_stream = null;
            static Object m_syncObject = new Object();

        }
    }
