using System;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// What an export does with a file that already exists: overwrite it, or write a new one
	/// whose name ends in the current time formatted by FileSuffix.
	/// </summary>
	[Serializable]
	public sealed class FileOverwriteSettings
	{
		public FileOverwriteSettings(bool fileOverwrite, string fileSuffix)
		{
			FileOverwrite = fileOverwrite;
			FileSuffix = fileSuffix;
		}

		public bool FileOverwrite { get; set; }

		/// <summary>Date and time format of the suffix, e.g. "yyyy-MM-dd HH-mm-ss".</summary>
		public string FileSuffix { get; set; }
	}
}
