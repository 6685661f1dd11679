namespace Quest.Toad.FTP
{
	/// <summary>Folder pictures of the file browsers.</summary>
	public enum EnumFolderType
	{
		FolderClosed,
		FolderOpen
	}
}
