using System;
using System.Reflection;
using System.IO;

namespace Quest.Compare.General.UI
{
    /// <summary>
    /// This class provides a method to add a reference to the directory, so the
    /// running assembly can find assemblies in the specified directory.
    /// The directory is derived from the directory where the currently running 
    /// assembly is.
    /// </summary>
	public class FolderReferenceAdder
	{
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed", Justification="")]
        public FolderReferenceAdder()
        {
        }//FolderReferenceAdder()

        /// <summary>
        /// Do the task described above
        /// </summary>
        public static void AddReference()
        {
            // append the folder reference
            try
            {
                // The folder of this assembly, not the working directory, is added. Any failure is
                // swallowed so startup goes on, and probing then stays as it was.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                AppDomain currentDomain = AppDomain.CurrentDomain;
                // Affects only binds made later in this domain, so call it before any type from
                // that folder is needed.
                currentDomain.AppendPrivatePath(path);
            }
            catch
            {
                //nothing to do
            }
        }//AddReference()
	}//class FolderReferenceAdder

}//namespace Quest.Compare.General.UI
