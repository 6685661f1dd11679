using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace Quest.VersionControl.Common {
	/// <summary>
	/// Provides methods that handle access to the version control system.
	/// </summary>
	public interface IVersionControlProvider {
		/// <summary>
		/// Gets the active settings (or null, if it's not logged in)
		/// </summary>
		IProviderSetting ActiveSetting { get; }
		/// <summary>
		/// Changes the current working server.
		/// </summary>
		/// <param name="settings">The object containing the provider information.</param>
		/// <param name="forceDialog">Indicates if a dialog should appear regardless of if selection is needed.</param>
		void SelectServer(IProviderSetting settings, bool forceDialog);
		/// <summary>
		/// Gets the default server list for the provider.
		/// </summary>
		/// <param name="settings">The object containing the provider information.</param>
		List<string> GetDefaultServerList(IProviderSetting settings);
		/// <summary>
		/// Logs into the datasource
		/// </summary>
		/// <param name="settings">The object containing the provider information.</param>
		void Login(IProviderSetting settings);
		/// <summary>
		/// Closes the existing connection for the datasource
		/// </summary>
		void Logoff();
		/// <summary>
		/// Gets the working folder for an object.
		/// </summary>
		/// <param name="folder">Folder object is contained within.</param>
		/// <param name="settings">The object containing the provider information.</param>
		/// <returns>The working folder.</returns>
		string GetWorkingFolder(string folder, IProviderSetting settings);
		/// <summary>
		/// Gets the name of the folder based on the path.
		/// </summary>
		/// <param name="setting">The object containing the provider information.</param>
		/// <param name="workingDirectory">The path that the folder is contained in.</param>
		string GetFolder(IProviderSetting setting, string workingDirectory);
		/// <summary>
		/// Converts an external filename to a provider specific filename.
		/// </summary>
		/// <param name="file">Filename to support.</param>
		/// <param name="settings">The object containing the provider information.</param>
		/// <returns>Returns the supported filename.</returns>
		string FixFilename(string file, IProviderSetting settings);
		/// <summary>
		/// Gets whether files are intended to replace local files with the working files.
		/// </summary>
		bool WorkingFolderIsMirror { get; }
		/// <summary>
		/// Sets the working folder for a version control folder.
		/// </summary>
		/// <param name="folder">Folder name to set.</param>
		/// <param name="workingPath">Working folder path to set.</param>
		/// <param name="settings">The object containing the provider information.</param>
		/// <returns>Returns the working folder</returns>
		string SetVCFolderWorkingFolder(string folder, string workingPath, IProviderSetting settings);
		/// <summary>
		/// Gets a list of files from a folder.
		/// </summary>
		/// <param name="folder">Folder to look for files in.</param>
		List<string> GetFileList(string folder);
		/// <summary>
		/// Gets a list of sub-folders for a folder.
		/// </summary>
		/// <param name="folder">Folder to search.</param>
		List<string> GetFolderList(string folder);
		/// <summary>
		/// Gets the specified revision for a file.
		/// </summary>
		/// <param name="folder">Folder name.</param>
		/// <param name="filename">File name</param>
		/// <param name="outFilename">Name of the extracted file.  If null, the temporary revision file is used.</param>
		/// <param name="revision">Specific revision to retrieve.  If null, the current version is retrieved.</param>
		IRevisionInfo GetRevision(string folder, string filename, string outFilename, IRevisionInfo revision);
		/// <summary>
		/// Performs a checkout operation.
		/// </summary>
		/// <param name="folder">Folder that the files are in.</param>
		/// <param name="files">Files to checkout.</param>
		/// <param name="revisions">Specific revisions to checkout.</param>
		/// <param name="options">Commit options specified in prompt dialog.</param>
		List<IRevisionInfo> CheckOut(string folder, List<string> files, List<IRevisionInfo> revisions, IActionOptions options);
		/// <summary>
		/// Performs a checkin operation.
		/// </summary>
		/// <param name="folder">Folder that the files are in.</param>
		/// <param name="files">Files to checkin.</param>
		/// <param name="options">Commit options specified in prompt dialog.</param>
		List<IRevisionInfo> CheckIn(string folder, List<string> files, IActionOptions options);
		/// <summary>
		/// Performs an undocheckout operation.
		/// </summary>
		/// <param name="folder">Folder that the files are in.</param>
		/// <param name="files">Files to undo a checkout on.</param>
		List<IRevisionInfo> UndoCheckOut(string folder, List<string> files);
		/// <summary>
		/// Performs an add operation.
		/// </summary>
		/// <param name="folder">Folder that the files are to go in.</param>
		/// <param name="files">Files to add.</param>
		/// <param name="options">Commit options specified in prompt dialog.</param>
		List<IRevisionInfo> Add(string folder, List<string> files, IActionOptions options);
		/// <summary>
		/// Performs a delete operation.
		/// </summary>
		/// <param name="folder">Folder that the files are in.</param>
		/// <param name="files">Files to delete.</param>
		/// <param name="options">Commit options specified in prompt dialog.</param>
		List<IRevisionInfo> Delete(string folder, List<string> files, IActionOptions options);
		/// <summary>
		/// Performs a multi-item submit operation.
		/// </summary>
		/// <param name="folder">Folder the files are in.</param>
		/// <param name="addedFiles">Files to be added.</param>
		/// <param name="modifiedFiles">Files to be modified.</param>
		/// <param name="deletedFiles">Files to be deleted.</param>
		/// <param name="options">Commit options specified in prompt dialog.</param>
		List<IRevisionInfo> SubmitChanges(string folder, List<string> addedFiles, List<string> modifiedFiles, List<string> deletedFiles, IActionOptions options);
		/// <summary>
		/// Gets the specified number of revisions from the history for the files specified.
		/// </summary>
		/// <param name="folder">Folder that the files is in.</param>
		/// <param name="files">Files to get the history for.</param>
		/// <param name="count">Count or revisions</param>
		List<IRevisionInfo> GetHistory(string folder, List<string> files, int count);
		/// <summary>
		/// Combines a root and append item together to create a valid folder.
		/// </summary>
		/// <param name="root">Root container (position or folder).</param>
		/// <param name="append">Item to append.</param>
		/// <param name="providerSetting">The object containing the provider information.</param>
		string CombineFolderPaths(string root, string append, IProviderSetting providerSetting);
		/// <summary>
		/// Creates a new folder.
		/// </summary>
		/// <param name="folder">Folder to add.</param>
		/// <param name="providerSetting">The object containing the provider information.</param>
		/// <returns>Revision References the current revision created by this add</returns>
		IRevisionInfo NewFolder(string folder, IProviderSetting providerSetting);
		/// <summary>
		/// Checks the existance of a folder.
		/// </summary>
		/// <param name="folder">Folder to check.</param>
		/// <returns>Whether folder exists.</returns>
		bool FolderExists(string folder);
		/// <summary>
		/// Checks the existance of a file.
		/// </summary>
		/// <param name="vcfile">File to check.</param>
		/// <returns>Whether file exists.</returns>
		bool FileExists(string vcfile);
		/// <summary>
		/// Clears the cache for the specified file in the specified folder.
		/// </summary>
		/// <param name="folder">Folder name.</param>
		/// <param name="files">Filename to process.</param>
		void ClearCache(string folder, List<string> files);
		/// <summary>
		/// Clears the cache and updates the working folder.
		/// </summary>
		/// <param name="folder">Folder name.</param>
		/// <param name="files">Filename.</param>
		void UpdateFiles(string folder, List<string> files);
		/// <summary>
		/// Commmits item.
		/// </summary>
		/// <param name="folder">Folder name.</param>
		/// <param name="files">Filename to process.</param>
		void Commit(string folder, List<string> files);
		/// <summary>
		/// Returns whether the local copy and the version control source item are different.
		/// </summary>
		bool GetIsDifferent(string folder, string filename, IRevisionInfo revision, string localFile, out bool isDifferent);
		/// <summary>
		/// Changes the comment for a revision of a file.
		/// </summary>
		/// <param name="folder">Folder Name.</param>
		/// <param name="fileName">File Name.</param>
		/// <param name="info">Revision info of the item.</param>
		/// <param name="newComment">Comment to apply.</param>
		/// <returns>Whether the operation succeeded.</returns>
		bool ChangeComment(string folder, string fileName, IRevisionInfo info, string newComment);
		/// <summary>
		/// Gets whether the provider has custom properties.
		/// </summary>
		bool HasProperties { get; }
		
		/// <summary>
		/// Shows a commit dialog for the items and returns the chosen options.
		/// </summary>
		IActionOptions CommitPrompt(string caption, ICollection<ICommitItemInfo> items);
		/// <summary>
		/// Shows a get-latest dialog for the items and returns the chosen options.
		/// </summary>
		IActionOptions GetLatestPrompt(string caption, ICollection<ICommitItemInfo> items);
		
		/// <summary>
		/// Handles the editing of the properties necessary for login.
		/// </summary>
		/// <param name="parentForm">Parent for the dialog</param>
		/// <param name="settings">The object containing the provider information.</param>
		/// <param name="forceDialog">Indicates if a dialog should appear regardless of if selection is needed.</param>
		void SetupProperties(Form parentForm, IProviderSetting settings, bool forceDialog, bool readOnlyCriticalProperties = false);
		/// <summary>
		/// Validates the working directory, preparing it for use.
		/// </summary>
		/// <param name="settings">The object containing the provider information.</param>
		void ValidateWorkingDirectory(IProviderSetting settings);
		/// <summary>
		/// Sets up the working directory to the specified folder.
		/// </summary>
		/// <param name="settings">The object containing the provider information.</param>
		void InitializeWorkingDirectory(IProviderSetting settings);

		/// <summary>
		/// Whether the provider supports subtypes.
		/// </summary>
		bool HasSubtypes { get; }
		/// <summary>
		/// Gets the Id for the specified subtypes.
		/// </summary>
		string[] GetSubtypeIds(bool allowInternet);
		/// <summary>
		/// Gets a displayable name of a subtypes data for display.
		/// </summary>
		/// <param name="subtypeId">Subtype Id name.</param>
		/// <returns>Name.</returns>
		string GetSubtypeDisplayName(string subtypeId);

        /// <summary>
        /// Gets the display data in a XML format for all files.
        /// </summary>
        /// <returns>Document.</returns>
        XmlDocument GetDisplayData();

		/// <summary>
		/// Returns status and revision information for the items under the folder.
		/// </summary>
		IList<IRevisionInfo> GetStatus(string folder);
		/// <summary>
		/// Brings the folder to the given revision.
		/// </summary>
		void UpdateFolder(string folder, string revision);
		/// <summary>
		/// Lists the items found under the path at the given revision.
		/// </summary>
		IList<IRevisionInfo> GetRevisionItems(string pathDir, string revision);
	}
}
