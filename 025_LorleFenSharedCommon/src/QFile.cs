using System;
using System.IO;

namespace LorleFen.Shared.Common
{
	/// <summary>
	/// File and directory lookup helpers built on System.IO.
	/// </summary>
	public class QFile
	{
        /// <summary>
        /// Searches the given directory for files that match the given file mask.
        /// </summary>
        /// <param name="directory">The directory or path where the search is to start from.</param>
        /// <param name="fileMask">The file mask to use.  , e.g. *.wav</param>
        /// <param name="recursive">Whether or not to search within subdirectories</param>
        /// <returns>A FileInfo arrat containing the details of the matched files.</returns>
		public static FileInfo[] FindFiles(string directory, string fileMask, bool recursive)
		{
			if (!Directory.Exists(directory))
                throw new DirectoryNotFoundException(String.Format("The directory \"{0}\" does not exist", directory));

			
            FileInfo[] actualFiles;
			DirectoryInfo dInfo = new DirectoryInfo(directory);
			
            if (recursive)
				actualFiles = dInfo.GetFiles(fileMask, SearchOption.AllDirectories);
			else
				actualFiles = dInfo.GetFiles(fileMask, SearchOption.TopDirectoryOnly);

			return (actualFiles);
		}

		/// <summary>
		/// Gets the parent directory for given directory.
		/// </summary>
		/// <param name="directory">The directory to retrieve the parent directory for.</param>
		/// <param name="parentDirectory">When the method returns, this parameter will either be String.Empty, or the full path to the parent directory.</param>
		/// <returns>True, if there is a parent directory, or false if there is not (e.g. it's the root directory, c:\ for example)</returns>
		public static bool GetParentDirectory(string directory, out string parentDirectory)
		{
			if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString()))
				directory += Path.DirectorySeparatorChar;

			parentDirectory = "";

			if (!Directory.Exists(directory))
				throw new DirectoryNotFoundException(String.Format("The directory \"{0}\" does not exist.", directory));

				DirectoryInfo dInfo = new DirectoryInfo(directory);
				DirectoryInfo parent = dInfo.Parent;

				// Return false if there is no parent directory.
				if (parent == null || !parent.Exists)
					return (false);

				// Return parent (which would have to have been found in the above block of code) and true.
				parentDirectory = parent.FullName;
				return (true);
		}

		/// <summary>
		/// Converts an array of FileInfo objects to an array of strings containing the full path of each FileInfo.
		/// </summary>
		public static string[] FileInfoToString(FileInfo[] fileInfo)
		{
			string[] ret = new string[fileInfo.Length];
			for (int i = 0; i < fileInfo.Length; i++)
			{
				ret[i] = fileInfo[i].FullName;
			}
			return (ret);
		}
    } // End of QFile Class
} // End of Namespace
