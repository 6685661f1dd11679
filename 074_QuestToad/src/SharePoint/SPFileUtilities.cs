/*
 * Exposes a static, read-only view of a string-to-string map of document libraries. A helper steps
 * from a folder collection into one entry's subfolders.
 */
using Microsoft.SharePoint.Client;
using System.Collections.Generic;


namespace Quest.Toad.SharePoint
{
	public class SPFileUtilities
	{
		private static Dictionary<string, string> documentLibraries;		

		public static IDictionary<string, string> DocumentLibraries
		{
			get
			{
				return documentLibraries;
			}
		}


		private static FolderCollection MovetoNextLevel(FolderCollection currentFolderCollection, int iFolderIndex)
		{
			// Goes one level down. The index must lie within the collection.
			return currentFolderCollection[iFolderIndex].Folders;
		}

		/// <summary>
		/// Constructor for SPFileUtilities
		/// </summary>
		public SPFileUtilities()
		{
		}
	}
}
